using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// Builds a nav mesh inside a box around its object from the sources NavMeshSourceTag collects.
[DefaultExecutionOrder(-102)]
public class LocalNavMeshBuilder : MonoBehaviour
{
    /// <summary>
    /// Size of the box, centred on this object, that the nav mesh covers. LevelControl widens it to
    /// cover every room of a singleplayer level.
    /// </summary>
    public Vector3 m_Size = new Vector3(80.0f, 20.0f, 80.0f);

    NavMeshData m_NavMesh;
    NavMeshDataInstance m_Instance;
    AsyncOperation m_Operation;
    List<NavMeshBuildSource> m_Sources = new List<NavMeshBuildSource>();

    /// <summary>
    /// Runs after the source tags (order -200) have registered, so the first build already holds
    /// them.
    /// </summary>
    void OnEnable()
    {
        m_NavMesh = new NavMeshData();
        m_Instance = NavMesh.AddNavMeshData(m_NavMesh);

        // The first build is finished at once, so agents find a mesh on their first frame.
        UpdateNavMesh(false);
    }

    void OnDisable()
    {
        m_Instance.Remove();
        m_Operation = null;
    }

    /// <summary>
    /// A new build starts as soon as the last one is done, so moved or new sources and a changed
    /// position or size are picked up.
    /// </summary>
    void Update()
    {
        if (m_Operation == null || m_Operation.isDone)
        {
            UpdateNavMesh(true);
        }
    }

    void UpdateNavMesh(bool asyncUpdate)
    {
        NavMeshSourceTag.Collect(ref m_Sources);

        // Agent type 0 is the default humanoid agent.
        NavMeshBuildSettings buildSettings = NavMesh.GetSettingsByID(0);
        // The nav mesh data sits at the origin, so the world box is also its local box.
        Bounds bounds = new Bounds(transform.position, m_Size);

        if (asyncUpdate)
        {
            m_Operation = NavMeshBuilder.UpdateNavMeshDataAsync(m_NavMesh, buildSettings, m_Sources, bounds);
        }
        else
        {
            NavMeshBuilder.UpdateNavMeshData(m_NavMesh, buildSettings, m_Sources, bounds);
        }
    }
}
