/*
 * Holds one list of pooled copies per bullet, mesh and effect prefab, built once in Awake and then
 * drawn from by the Get methods. Awake makes each list through ObjectPooler.NewPooledList, which
 * places inactive copies under pooledObjects. Each Get method passes its own list, prefab and that
 * same parent to ObjectPooler.ReturnPooledObject. The lists belong to this component alone, so its
 * copies are separate from those ObjectPooler keeps for the same kinds of object. Callers reach it
 * through the static instance, which is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The network level's pool: the server's bullets, which are spawned with NetworkServer.Spawn once
/// handed out, and the local effects.
/// </summary>
public class NetworkObjectPooler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points here, so a second pooler
    /// that has already taken the slot is not wiped out when the first one goes away.
    /// </summary>
    public static NetworkObjectPooler instance;

    /// <summary>
    /// Each list starts empty and is replaced in Awake by a filled one. ReturnPooledObject may
    /// later append to it, so its length is the number of copies made so far, not a cap.
    /// </summary>
    private List<GameObject> serverPistolBullets = new List<GameObject>();
    private List<GameObject> serverArrowBullets = new List<GameObject>();
    private List<GameObject> serverDiscBullets = new List<GameObject>();
    private List<GameObject> serverMineBullets = new List<GameObject>();
    private List<GameObject> serverBounceBullets = new List<GameObject>();
    private List<GameObject> serverGrenadeBullets = new List<GameObject>();
    private List<GameObject> serverRocketBullets = new List<GameObject>();
    private List<GameObject> discMeshes = new List<GameObject>();
    private List<GameObject> arrowMeshes = new List<GameObject>();
    private List<GameObject> ragdolls = new List<GameObject>();
    private List<GameObject> muzzleFlashParticles = new List<GameObject>();
    private List<GameObject> characterSpawnParticles = new List<GameObject>();
    private List<GameObject> characterSpawnPositionParticles = new List<GameObject>();
    private List<GameObject> sparkParticles = new List<GameObject>();
    private List<GameObject> explosionParticles = new List<GameObject>();
    private List<GameObject> mineExplosionParticles = new List<GameObject>();
    private List<GameObject> bulletHitParticles = new List<GameObject>();
    private List<GameObject> bloodParticles = new List<GameObject>();
    private List<GameObject> bulletSmokeTrailParticles = new List<GameObject>();
    private List<GameObject> pixelatedEffects = new List<GameObject>();
    private List<GameObject> soundEffectControls = new List<GameObject>();

    /// <summary>
    /// Parent of every copy: those made in Awake, and those ReturnPooledObject adds or remakes
    /// later. This keeps them together in the scene hierarchy.
    /// </summary>
    public Transform pooledObjects;

    /// <summary>
    /// Each prefab here is copied and never handed out itself. A prefab left unassigned makes
    /// Instantiate throw when Awake builds its list.
    /// </summary>
    [Header("Bullets")]
    public GameObject serverPistolBullet;
    public GameObject serverArrowBullet;
    public GameObject serverDiscBullet;
    public GameObject serverMineBullet;
    public GameObject serverBounceBullet;
    public GameObject serverGrenadeBullet;
    public GameObject serverRocketBullet;
    public GameObject discMesh;
    public GameObject arrowMesh;

    [Header("Effects")]
    public GameObject ragdoll;
    public GameObject muzzleFlashParticle;
    public GameObject characterSpawnParticle;
    public GameObject characterSpawnPositionParticle;
    public GameObject sparkParticle;
    public GameObject explosionParticle;
    public GameObject mineExplosionParticle;
    public GameObject bulletHitParticle;
    public GameObject bloodParticle;
    public GameObject bulletSmokeTrailParticle;
    public GameObject pixelatedEffect;
    public GameObject soundEffectControl;

    /// <summary>
    /// Setting instance here makes the pooler reachable once Awake has run. The counts below are
    /// only starting sizes: a Get on a list whose copies are all active adds one more, e.g. a 21st
    /// pistol bullet when all 20 are in use.
    /// </summary>
    void Awake()
    {
        // Every prefab field and pooledObjects must be assigned before this runs.
        instance = this;

        serverPistolBullets = ObjectPooler.NewPooledList(20, serverPistolBullet, pooledObjects);
        serverArrowBullets = ObjectPooler.NewPooledList(20, serverArrowBullet, pooledObjects);
        serverDiscBullets = ObjectPooler.NewPooledList(20, serverDiscBullet, pooledObjects);
        serverMineBullets = ObjectPooler.NewPooledList(10, serverMineBullet, pooledObjects);
        serverBounceBullets = ObjectPooler.NewPooledList(20, serverBounceBullet, pooledObjects);
        serverGrenadeBullets = ObjectPooler.NewPooledList(10, serverGrenadeBullet, pooledObjects);
        serverRocketBullets = ObjectPooler.NewPooledList(10, serverRocketBullet, pooledObjects);
        discMeshes = ObjectPooler.NewPooledList(10, discMesh, pooledObjects);
        arrowMeshes = ObjectPooler.NewPooledList(10, arrowMesh, pooledObjects);
        // Ten ragdolls to start, the same count ObjectPooler gives its own ragdolls list.
        ragdolls = ObjectPooler.NewPooledList(10, ragdoll, pooledObjects);
        muzzleFlashParticles = ObjectPooler.NewPooledList(10, muzzleFlashParticle, pooledObjects);
        characterSpawnParticles = ObjectPooler.NewPooledList(4, characterSpawnParticle, pooledObjects);
        characterSpawnPositionParticles = ObjectPooler.NewPooledList(4, characterSpawnPositionParticle, pooledObjects);
        sparkParticles = ObjectPooler.NewPooledList(10, sparkParticle, pooledObjects);
        explosionParticles = ObjectPooler.NewPooledList(5, explosionParticle, pooledObjects);
        mineExplosionParticles = ObjectPooler.NewPooledList(5, mineExplosionParticle, pooledObjects);
        bulletHitParticles = ObjectPooler.NewPooledList(10, bulletHitParticle, pooledObjects);
        bloodParticles = ObjectPooler.NewPooledList(10, bloodParticle, pooledObjects);
        bulletSmokeTrailParticles = ObjectPooler.NewPooledList(10, bulletSmokeTrailParticle, pooledObjects);
        pixelatedEffects = ObjectPooler.NewPooledList(4, pixelatedEffect, pooledObjects);
        soundEffectControls = ObjectPooler.NewPooledList(20, soundEffectControl, pooledObjects);
    }

    /// <summary>
    /// Like every Get method here, this returns an inactive copy, either one already listed or one
    /// newly made. Until the caller activates it, the next call returns that same copy again.
    /// </summary>
    public GameObject GetServerPistolBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverPistolBullets, serverPistolBullet, pooledObjects);
    }

    public GameObject GetServerArrowBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverArrowBullets, serverArrowBullet, pooledObjects);
    }

    public GameObject GetServerDiscBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverDiscBullets, serverDiscBullet, pooledObjects);
    }

    public GameObject GetServerMineBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverMineBullets, serverMineBullet, pooledObjects);
    }

    public GameObject GetServerBounceBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverBounceBullets, serverBounceBullet, pooledObjects);
    }

    public GameObject GetServerGrenadeBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverGrenadeBullets, serverGrenadeBullet, pooledObjects);
    }

    public GameObject GetServerRocketBullet()
    {
        return ObjectPooler.ReturnPooledObject(serverRocketBullets, serverRocketBullet, pooledObjects);
    }

    public GameObject GetDiscMesh()
    {
        return ObjectPooler.ReturnPooledObject(discMeshes, discMesh, pooledObjects);
    }

    public GameObject GetArrowMesh()
    {
        return ObjectPooler.ReturnPooledObject(arrowMeshes, arrowMesh, pooledObjects);
    }

    /// <summary>
    /// Draws from this pooler's ragdolls list, not the list of the same name in ObjectPooler, so a
    /// ragdoll handed out here is never returned by ObjectPooler.GetRagdoll.
    /// </summary>
    public GameObject GetRagdoll()
    {
        return ObjectPooler.ReturnPooledObject(ragdolls, ragdoll, pooledObjects);
    }

    public GameObject GetMuzzleFlashParticle()
    {
        return ObjectPooler.ReturnPooledObject(muzzleFlashParticles, muzzleFlashParticle, pooledObjects);
    }

    public GameObject GetCharacterSpawnParticle()
    {
        return ObjectPooler.ReturnPooledObject(characterSpawnParticles, characterSpawnParticle, pooledObjects);
    }

    public GameObject GetCharacterSpawnPositionParticle()
    {
        return ObjectPooler.ReturnPooledObject(characterSpawnPositionParticles, characterSpawnPositionParticle, pooledObjects);
    }

    public GameObject GetSparkParticle()
    {
        return ObjectPooler.ReturnPooledObject(sparkParticles, sparkParticle, pooledObjects);
    }

    public GameObject GetExplosionParticle()
    {
        return ObjectPooler.ReturnPooledObject(explosionParticles, explosionParticle, pooledObjects);
    }

    public GameObject GetMineExplosionParticle()
    {
        return ObjectPooler.ReturnPooledObject(mineExplosionParticles, mineExplosionParticle, pooledObjects);
    }

    public GameObject GetBulletHitParticle()
    {
        return ObjectPooler.ReturnPooledObject(bulletHitParticles, bulletHitParticle, pooledObjects);
    }

    public GameObject GetBloodParticle()
    {
        return ObjectPooler.ReturnPooledObject(bloodParticles, bloodParticle, pooledObjects);
    }

    public GameObject GetBulletSmokeTrailParticle()
    {
        return ObjectPooler.ReturnPooledObject(bulletSmokeTrailParticles, bulletSmokeTrailParticle, pooledObjects);
    }

    public GameObject GetPixelatedEffect()
    {
        return ObjectPooler.ReturnPooledObject(pixelatedEffects, pixelatedEffect, pooledObjects);
    }

    public GameObject GetSoundEffectControl()
    {
        return ObjectPooler.ReturnPooledObject(soundEffectControls, soundEffectControl, pooledObjects);
    }

    /// <summary>
    /// Leaves instance null after this pooler goes away, so code checking it sees no pooler rather
    /// than a destroyed one. The pooled copies under pooledObjects are not touched here.
    /// </summary>
    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
