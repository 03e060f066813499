// Stand-in for UnityEngine.LayerMask (the Unity engine is not available here): a bit mask over 32 layers named by a settable table.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        // Layer names by index, as in Unity's Tags and Layers settings; set or fill entries to add layers.
        public static string[] layerNames = CreateDefaultLayerNames();

        private int m_Mask;

        public int value
        {
            get => m_Mask;
            set => m_Mask = value;
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static string LayerToName(int layer)
        {
            if (layerNames == null || layer < 0 || layer >= layerNames.Length || layer >= 32)
            {
                return "";
            }
            return layerNames[layer] ?? "";
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName) || layerNames == null)
            {
                return -1;
            }
            for (int i = 0; i < layerNames.Length && i < 32; i++)
            {
                if (layerNames[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null)
            {
                throw new ArgumentNullException(nameof(layerNames));
            }
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }

        private static string[] CreateDefaultLayerNames()
        {
            string[] names = new string[32];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = "";
            }
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            return names;
        }
    }
}
