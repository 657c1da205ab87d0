/*
 * Adds one extra material to every MeshRenderer under the objects of a chosen group, after
 * stripping the second material slot from renderers in all groups. Update reapplies whenever
 * activeGroup differs from the last applied group, and a negative group only clears.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ShaderSwitcher : MonoBehaviour {

    public Material material;
    public int activeGroup;
    int active;

    [System.Serializable]
    public class goList
    {
        public List<GameObject> list;
    }

    public List<goList> groups;

	// Use this for initialization
	void Start () {
        if (activeGroup >= 0)
        {
            Change(activeGroup);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (active != activeGroup)
        {
            Change(activeGroup);
        }
	}

    public void Change(int group)
    {
        // Recorded before the early return and the try, so a negative, out-of-range or
        // material-less group still stops Update from calling Change every frame.
        active = group;
        Remove2Materials();
        if (active < 0 || material == null)
            return;
        try
        {
            goList g = groups[group];

            foreach (GameObject obj in g.list)
            {
                foreach (MeshRenderer m in GetMeshes(obj))
                {
                    // Added at the end, so a single-material renderer gets it in slot 1, the slot
                    // Remove2Materials later strips.
                    m.materials = m.materials.Concat(new Material[1] { material }).ToArray();
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError("Greiciausiai nera tokios grupes\n" + e.Message);
        }
    }

    MeshRenderer[] GetMeshes(GameObject g)
    {
        MeshRenderer[] main = g.GetComponents<MeshRenderer>();
        MeshRenderer[] child = g.GetComponentsInChildren<MeshRenderer>();
        // GetComponentsInChildren already includes the object's own renderers, so Distinct drops
        // the duplicates.
        return main.Concat(child).Distinct().ToArray();
    }

    void Remove2Materials()
    {
        foreach (goList g in groups)
        {
            foreach (GameObject obj in g.list)
            {
                foreach (MeshRenderer m in GetMeshes(obj))
                {
                    Material[] mats = m.materials;
                    if (mats.Length > 1)
                    {
                        List<Material> ll = new List<Material>(mats);
                        ll.RemoveAt(1);
                        m.materials = ll.ToArray();
                    }
                }
            }
        }
    }

    public static void SwitchGroup(int group)
    {
        // Switches the first ShaderSwitcher found in the scene.
        ShaderSwitcher sw = FindObjectOfType<ShaderSwitcher>();
        sw.Change(group);
    }
}
