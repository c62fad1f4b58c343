// Stand-in for the Unity engine (UnityEngine.LayerMask): layer names and masks; the project's own layer names (set in the editor) take free slots as they are first named.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        int m_Mask;

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static string LayerToName(int layer)
        {
            lock (s_Names) return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Names)
            {
                for (int i = 0; i < 32; i++)
                    if (s_Names[i] == layerName) return i;
                for (int i = 8; i < 32; i++)
                {
                    if (s_Names[i] != null) continue;
                    s_Names[i] = layerName;
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
