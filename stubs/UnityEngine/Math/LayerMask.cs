// Stand-in for UnityEngine.LayerMask: a 32-bit layer mask, and the table of layer names (settable here).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask;
			mask.m_Mask = intVal;
			return mask;
		}

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		// The project's layer names (Unity's Tags and Layers settings); Unity's built-in layers preset.
		static readonly string[] layerNames = DefaultLayerNames();

		static string[] DefaultLayerNames()
		{
			string[] names = new string[32];
			for (int i = 0; i < names.Length; i++)
				names[i] = "";
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		// Stand-in member: names a layer (0..31), as the project's settings would. Null or "" clears it.
		public static void SetLayerName(int layer, string layerName)
		{
			if (layer < 0 || layer > 31)
				throw new ArgumentOutOfRangeException("layer", "Layer numbers must be between 0 and 31");
			layerNames[layer] = layerName ?? "";
		}

		// Stand-in member: puts the table back to Unity's built-in layers only.
		public static void ResetLayerNames()
		{
			string[] defaults = DefaultLayerNames();
			Array.Copy(defaults, layerNames, layerNames.Length);
		}

		// The layer's name, or "" for an unnamed or out-of-range layer.
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer > 31)
				return "";
			return layerNames[layer];
		}

		// The layer's number, or -1 for a name no layer has.
		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName))
				return -1;
			for (int i = 0; i < layerNames.Length; i++)
			{
				if (layerNames[i] == layerName)
					return i;
			}
			return -1;
		}

		// The mask of the named layers; unknown names add nothing.
		public static int GetMask(params string[] layerNames)
		{
			if (layerNames == null)
				throw new ArgumentNullException("layerNames");
			int mask = 0;
			foreach (string name in layerNames)
			{
				int layer = NameToLayer(name);
				if (layer != -1)
					mask |= 1 << layer;
			}
			return mask;
		}
	}
}
