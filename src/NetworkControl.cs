/*
 * Holds the local player's settings, lobby connection data, audio mixer snapshots and layer masks
 * for online play, and gives other scripts helpers through the static instance. Start writes the
 * online defaults into GameData. The match and bullet getters also force GameData back to score
 * and pistol. Every particle and audio helper takes an object from NetworkObjectPooler, places it,
 * then activates it. Weapon code asks KillAllowed and ScoreUpdateAllowed before a hit counts.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Networking;

public class NetworkControl : NetworkBehaviour
{
   /// <summary>
   /// Set in Awake. OnDestroy clears it only when it still points at the object being destroyed.
   /// </summary>
   public static NetworkControl instance;

   [Header("Local Player Data")]
   public string playerName;
   public int playerColor;
   /// <summary>
   /// SyncVar makes this value flow from the server to clients, so it must be changed on the server
   /// to reach them.
   /// </summary>
   [SyncVar] public bool playerReady;
   
   [Header("References")]
   [SerializeField] private CustomLobbyManager lobbyComp;
   public NetworkMenuGUI guiComp;
    
   [Header("Audio")]
   public AudioMixerSnapshot masterSilentAudioSnapshot;
   public AudioMixerSnapshot[] musicAudioSnapshots;
   public AudioMixerSnapshot[] levelAudioSnapshots;
   public AudioMixerSnapshot[] sfxAudioSnapshots;
   public AudioClip bulletHit;
   public AudioClip bulletKill;
   public AudioClip bulletExplode;
    
   [Header("Layer Masks")]
   public LayerMask layerMaskAim;
   public LayerMask layerMaskSolid;
   public LayerMask layerMaskBullet;
   
   [HideInInspector] public bool isHost;
   
   [HideInInspector] public Steamworks.CSteamID lobbyID;
   [HideInInspector] public Steamworks.ELobbyType lobbyType;
   
   [HideInInspector] public string networkLevel;
   
   [HideInInspector] public string playerIpAddress;
   [HideInInspector] public string lobbyIpAddress;
   [HideInInspector] public int lobbyPort;
   
   
   private void Awake()
   {
      // A second copy logs an error and destroys its whole GameObject, returning before it can
      // replace the existing instance.
      if (instance)
      {
         Debug.LogError("NetworkControl already exists");
         Destroy(gameObject);
         return;
      }

      instance = this;
   }
      
   
   private void Start()
   {
      // Runs each time this object starts, overwriting any mode, team, friendly fire, starting
      // bullet and mutator settings already in GameData.
      GameData.gameMode = GameData.GameMode.online;
      GameData.multiplayerMatchType = GameData.MatchType.score;

      GameData.teamMode = false;
      GameData.friendlyFire = false;
      GameData.multiplayerStartingBullet = GameData.BulletType.pistol;

      GameData.ResetMutators();
   }
      
   
   private void Update()
   {
   }
   
   
   public void StartMatch()
   {
      NetworkManager.singleton.ServerChangeScene("Network_Level_Finale");
      
      // The tag search finds whatever SpawnPosition objects exist when this line runs.
      GameObject[] spawnPositions = GameObject.FindGameObjectsWithTag("SpawnPosition");
      for (int i = 0; i < spawnPositions.Length; i++)
      {
         // Entries are appended without checking whether the list already holds them.
         NetworkManager.singleton.spawnPrefabs.Add(spawnPositions[i]);
      }
      
      // The server state is reset and a host started only when no server is already running.
      if (!NetworkServer.active)
      {
         NetworkServer.Reset();
         NetworkManager.singleton.StartHost();
      }
      Debug.Log("START THE GAME FOR OTHER USERS");
   }
   
   
   public void CreateBloodParticles(Vector3 newPosition, Quaternion newRotation, int characterNumber, int teamNumber)
   {
      GameObject newBloodParticle = NetworkObjectPooler.instance.GetBloodParticle();
      newBloodParticle.transform.position = newPosition;
      newBloodParticle.transform.rotation = newRotation;
      
      Color newRagdollColor = Color.black;
      // The black default is always replaced, so characterNumber must be a valid index into
      // GameData.characterColorNumber.
      newRagdollColor = GameData.GetRagdollColor(GameData.characterColorNumber[characterNumber]);
      newBloodParticle.GetComponent<BloodParticleColor>().UpdateBloodParticleColor(newRagdollColor);
      
      // When pixelated deaths are on, the pixelated effect is added at the same pose, alongside
      // the blood.
      if (GameData.pixelatedDeaths)
      {
         CreatePixelatedEffect(newPosition, newRotation);
      }
      
      // Activated last, so the pooled object appears with its new pose and color already set.
      newBloodParticle.SetActive(true);
   }
   
   
   public void CreateBulletHitParticles(Vector3 newPosition, Quaternion newRotation)
   {
      GameObject newBulletHitParticle = NetworkObjectPooler.instance.GetBulletHitParticle();
      newBulletHitParticle.transform.position = newPosition;
      newBulletHitParticle.transform.rotation = newRotation;
      
      newBulletHitParticle.SetActive(true);
   }
   
   
   private void CreatePixelatedEffect(Vector3 newPosition, Quaternion newRotation)
   {
      GameObject newPixelatedEffect = NetworkObjectPooler.instance.GetPixelatedEffect();
      newPixelatedEffect.transform.position = newPosition;
      newPixelatedEffect.transform.rotation = newRotation;
      
      newPixelatedEffect.SetActive(true);
   }
   
   
   public void CreateSparkParticles(Vector3 newPosition)
   {
      GameObject newSparkParticle = NetworkObjectPooler.instance.GetSparkParticle();
      newSparkParticle.transform.position = newPosition;
      
      newSparkParticle.SetActive(true);
   }
   
   
   public void CreateExplosionParticles(Vector3 newPosition)
   {
      GameObject newExplosionParticle = NetworkObjectPooler.instance.GetExplosionParticle();
      newExplosionParticle.transform.position = newPosition;
      
      newExplosionParticle.SetActive(true);
   }
   
   
   public void CreateBulletAudio(int bulletObjectHitType)
   {
      // 0 plays the hit clip, 1 the kill clip and 2 the explode clip. Any other value only logs an
      // error.
      if (bulletObjectHitType == 0)
      {
         GameObject newSoundEffectControl = NetworkObjectPooler.instance.GetSoundEffectControl();
         newSoundEffectControl.SetActive(true);
         newSoundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHit);
      }
      else if (bulletObjectHitType == 1)
      {
         GameObject newSoundEffectControl = NetworkObjectPooler.instance.GetSoundEffectControl();
         newSoundEffectControl.SetActive(true);
         newSoundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletKill);
      }
      else if (bulletObjectHitType == 2)
      {
         GameObject newSoundEffectControl = NetworkObjectPooler.instance.GetSoundEffectControl();
         newSoundEffectControl.SetActive(true);
         newSoundEffectControl.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletExplode);
      }
      else
      {
         Debug.LogError("This code should not be reached");
      }
   }
   
   
   public void FadeMusicIn()
   {
      // musicVolume indexes both the music and level arrays, and sfxVolume indexes the sfx array,
      // so each must lie within its array. Every transition takes one second.
      musicAudioSnapshots[GameData.musicVolume].TransitionTo(1.0f);
      levelAudioSnapshots[GameData.musicVolume].TransitionTo(1.0f);
      sfxAudioSnapshots[GameData.sfxVolume].TransitionTo(1.0f);
   }
   
   
   public void FadeMusicOut()
   {
      // Moves to the silent master snapshot and to the first level and sfx snapshots over one
      // second.
      masterSilentAudioSnapshot.TransitionTo(1.0f);
      levelAudioSnapshots[0].TransitionTo(1.0f);
      sfxAudioSnapshots[0].TransitionTo(1.0f);
   }
   
   
   public string GetMatchType()
   {
      string matchTypeString = string.Empty;
      switch (GameData.multiplayerMatchType)
      {
         case GameData.MatchType.score:
            matchTypeString = "SCORE";
            break;
      }

      // Whatever the switch chose, GameData is reset to score and SCORE is returned.
      GameData.multiplayerMatchType = GameData.MatchType.score;
      matchTypeString = "SCORE";
      return matchTypeString;
   }
   
   
   public string GetBulletType()
   {
      string bulletTypeString = string.Empty;
      switch (GameData.multiplayerStartingBullet)
      {
         case GameData.BulletType.pistol:
            bulletTypeString = "PISTOL";
            break;
      }

      // Whatever the switch chose, GameData is reset to pistol and PISTOL is returned.
      GameData.multiplayerStartingBullet = GameData.BulletType.pistol;
      bulletTypeString = "PISTOL";
      return bulletTypeString;
   }
   
   
   public string GetMatchTypeName()
   {
      string matchTypeString = string.Empty;
      if (GameData.teamMode)
      {
         matchTypeString = "TEAM ";
      }
      
      // With teamMode on, a score match gives TEAM SCORE. Any other match type drops the prefix
      // and gives --ERROR--.
      switch (GameData.multiplayerMatchType)
      {
         case GameData.MatchType.score:
            matchTypeString += "SCORE";
            break;
         default:
            matchTypeString = "--ERROR--";
            break;
      }

      return matchTypeString;
   }
   
   
   public bool KillAllowed(int killerTeamNumber, int victimTeamNumber)
   {
      // The team numbers are not consulted. The result is true exactly when the game mode is
      // online.
      if (GameData.gameMode == GameData.GameMode.online)
      {
         return true;
      }

      return false;
   }
   
   
   public bool ScoreUpdateAllowed(int killerTeamNumber, int victimTeamNumber)
   {
      // Like KillAllowed, this ignores both teams and is true only in online mode.
      if (GameData.gameMode == GameData.GameMode.online)
      {
         return true;
      }

      return false;
   }
   
   private void OnDisable()
   {
      // Stops invokes and coroutines that this behaviour started, once it is disabled.
      CancelInvoke();
      StopAllCoroutines();
   }

   private void OnDestroy()
   {
      CancelInvoke();
      StopAllCoroutines();
      
      // The identity check keeps a destroyed duplicate from clearing the live instance.
      if (instance == this)
      {
         instance = null;
      }
   }
}
