/*
 * Keeps static lists of the MeshFilter and Terrain on every enabled object carrying this
 * component, adding them in OnEnable and removing them in OnDisable, and Collect turns those lists
 * into navmesh build sources. The negative execution order runs its OnEnable ahead of
 * default-order scripts, so the lists are filled before those scripts could collect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// Tags the mesh and terrain of its object for collection into navmesh build sources.
[DefaultExecutionOrder(-200)]
public class NavMeshSourceTag : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; List.Remove drops one matching entry, so each enable and disable
    /// pair keeps the lists balanced.
    /// </summary>
    public static List<MeshFilter> m_Meshes = new List<MeshFilter>();
    public static List<Terrain> m_Terrains = new List<Terrain>();

    void OnEnable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null) m_Meshes.Add(m);
        var t = GetComponent<Terrain>();
        if (t != null) m_Terrains.Add(t);
    }

    void OnDisable()
    {
        var m = GetComponent<MeshFilter>();
        if (m != null) m_Meshes.Remove(m);
        var t = GetComponent<Terrain>();
        if (t != null) m_Terrains.Remove(t);
    }

    public static void Collect(ref List<NavMeshBuildSource> sources)
    {
        // Cleared first so the caller's list holds only sources from current registrations;
        // destroyed filters and meshless ones are skipped below.
        sources.Clear();

        for (int i = 0; i < m_Meshes.Count; ++i)
        {
            var mf = m_Meshes[i];
            if (mf == null) continue;

            var m = mf.sharedMesh;
            if (m == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Mesh;
            s.sourceObject = m;
            s.transform = mf.transform.localToWorldMatrix;
            s.area = 0;
            sources.Add(s);
        }

        for (int i = 0; i < m_Terrains.Count; ++i)
        {
            var t = m_Terrains[i];
            if (t == null) continue;

            var s = new NavMeshBuildSource();
            s.shape = NavMeshBuildSourceShape.Terrain;
            s.sourceObject = t.terrainData;
            // Terrain system only supports translation - so we pass translation only to back-end
            s.transform = Matrix4x4.TRS(t.transform.position, Quaternion.identity, Vector3.one);
            s.area = 0;
            sources.Add(s);
        }
    }
}
