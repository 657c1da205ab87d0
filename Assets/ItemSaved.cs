/*
 * Extends ItemBase with two public fields: a save name, and a priority that defaults to 10.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class ItemSaved : ItemBase
{
    public string saveName;
    public int priority = 10;
}
