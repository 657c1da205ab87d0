/*
 * Declares three Language values, EN, RU and LT, numbered 0 to 2 by default.
 */
using UnityEngine;

public enum Language
{
    EN,
    RU,
    LT
}
