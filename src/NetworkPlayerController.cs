using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.AI;

public class NetworkPlayerController : NetworkBehaviour {

  // SyncVar player name changed to hook
  [SyncVar(hook = "OnNameChanged")]
  public string playerName;
  // SyncVar player color changed to hook
  [SyncVar(hook = "OnColorChanged")]
  public Color playerColor;
  // SyncVar player score changed to hook
  [SyncVar(hook = "OnScoreChanged")]
  public int playerScore;

  // game data character state
  public GameData.CharacterState state;
  // game data character animation state
  public GameData.CharacterAnimation animationState;

  // player prefab references
  [SerializeField] Renderer mesh; // mesh
  // character prefab unity reference
  [SerializeField] GameObject[] bodyParts;
  // character prefab trail renderer effect reference
  [SerializeField] TrailRenderer[] dashEffect;
  // character prefab dust particle system reference
  [SerializeField] ParticleSystem walkingDustParticles;
  // character prefab melee weapon hand reference
  [SerializeField] Transform meleeWeaponHand;
  // character prefab ranged weapon hand reference
  [SerializeField] Transform rangedWeaponHand;
  // character prefab melee weapon holder reference
  [SerializeField] Transform meleeWeaponHolder;
  // character prefab ranged weapon holder reference
  [SerializeField] Transform rangedWeaponHolder;
  // character prefab cape reference
  [SerializeField] GameObject playerCape;
  // name and score canvas reference
  [SerializeField] GameObject playerCanvas;
  // name text reference
  [SerializeField] Text playerNameText;
  // score text reference
  [SerializeField] Text playerScoreText;

  // list of players
  static List<NetworkPlayerController> players = new List<NetworkPlayerController>();

  [HideInInspector]
  // attacker reference
  public GameObject pusher;

  // melee weapon reference
  public GameObject meleeWeapon;
  // melee weapon controller reference
  [SerializeField] NetworkMeleeWeaponController meleeWeaponController;
  // ranged weapon controller reference
  [SerializeField] NetworkRangedWeaponController rangedWeapon;

  // player number
  [HideInInspector]
  public int playerNumber;
  // team number
  [HideInInspector]
  public int teamNumber;
  // active
  [HideInInspector]
  public bool active;

  // character prefab component references
  NetworkAnimator animComp;
  CharacterController charControlComp;
  CapsuleCollider colliderComp;
  NavMeshAgent agentComp;
  AudioSource audioComp;
  // invulnerability particle effect reference
  GameObject invulnerablityParticles;

  // character movement vector
  Vector3 moveDirection;
  // character strafe
  float strafe;
  // character move
  float move;
  // character move speed
  float speed;
  // character acceleration speed
  float accelerationSpeed;
  // character run speed
  float runSpeed;
  // character roll speed
  float rollSpeed;
  // character attack speed
  float attackSpeed;
  // character rotation
  Quaternion rotationDirection;
  // has player init been called
  bool playerInit;
  // can the player roll
  bool roll;
  // can the player melee attack
  bool attack;
  // can the player defend
  bool defend;
  // can the player ranged attack
  bool rangedAttack;
  // has the player shot the ranged weapon
  bool hasPlayerShot;

  // animation
  int isMovingHash;
  // animation
  int rollHash;
  // animation
  int attackHash;
  // animation
  int defendHash;
  // animation
  int rangedAttackHash;
  // animation
  int hasMeleeWeaponHash;
  // input
  Rewired.Player rewiredPlayer;

  // start
  void Start () {
    // call ResetPlayer
    ResetPlayer (0, 0);
  }

  // enable
  [ServerCallback]
  void OnEnable () {
    // if list of players does not contain this; add this
    if (!players.Contains (this)) {
      players.Add (this);
    }
  }

  // update
  void Update () {
    // if this is not local return
    if (!isLocalPlayer)
      return;
    // if this state is dead return
    if (state == GameData.CharacterState.dead)
      return;
    // if player is active
    if (active == true) {
      // states
      // switch case
      switch (state) {
        // player stand state
        case GameData.CharacterState.stand:
          // call PlayerStandState
          PlayerStandState ();
          break;
        // player aim state
        case GameData.CharacterState.aim:
          // call PlayerAimState
          PlayerAimState ();
          break;
        // player roll state
        case GameData.CharacterState.roll:
          // call PlayerRollState
          PlayerRollState ();
          break;
          // player attack state
        case GameData.CharacterState.attack:
          // call PlayerAttackState
          PlayerAttackState ();
          break;
          // player defend state
        case GameData.CharacterState.defend:
          // call PlayerDefendState
          PlayerDefendState ();
          break;
          // player hit state
        case GameData.CharacterState.hit:
          // call PlayerHitState
          PlayerHitState ();
          break;
          // player wait state
        case GameData.CharacterState.wait:
          // call PlayerWaitState
          PlayerWaitState ();
          break;
          // player dead state
        case GameData.CharacterState.dead:
          break;
          // player debug state
        case GameData.CharacterState.debug:
          break;
      }
      // set move direction
      moveDirection.Set (strafe, 0.0f, move);
      // set move direction
      moveDirection = moveDirection.normalized * speed;
      // set transform rotation
      transform.rotation = Quaternion.Lerp (transform.rotation, rotationDirection, 1.0f * Time.timeScale);
      // if velocity equal zero
      if (agentComp.velocity == Vector3.zero)
        // move character
        charControlComp.Move (moveDirection * Time.deltaTime);
      // switch in animation state
      switch (animationState) {
        // player stand state animation
        case GameData.CharacterAnimation.stand:
          // set bool
          animComp.animator.SetBool (isMovingHash, false);
          break;
        // player running state animation
        case GameData.CharacterAnimation.run:
          // set bool
          animComp.animator.SetBool (isMovingHash, true);
          break;
        // player dead state animation
        case GameData.CharacterAnimation.dead:
          break;
      }
    }
  }

  // on trigger enter
  void OnTriggerEnter (Collider other) {
    // if player is not active or character state is dead return
    if (active == false || state == GameData.CharacterState.dead)
      return;
    // if other tag equals weapon pickup
    if (other.CompareTag ("WeaponPickup")) {
      // call weapon pickup character pickup weapon
      other.GetComponent<WeaponPickUp> ().CharacterPickupWeapon (gameObject, true);
      // else if other tag equals level prop
    } else if (other.CompareTag ("LevelProp")) {
      // call level prop hit action
      other.GetComponent<LevelProp> ().HitByCharacterAction (transform.forward * runSpeed, this.gameObject);
      // else if other tag equals level trap
    } else if (other.CompareTag ("LevelTrap")) {
      // if other game controller equals teleporter and level trap active
      if (other.GetComponent<LevelTrap> ().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap> ().active == true) {
        // call UpdateTrailRenderers
        UpdateTrailRenderers (false);
        // if melee weapon
        if (meleeWeapon) {
          // disable trail renderer
          meleeWeaponController.trComp.enabled = false;
        }
        // call other TeleportObject
        other.GetComponent<LevelTrap> ().TeleportObject (gameObject, transform.position);
      } else {
        // call other HitByCharacterAction
        other.GetComponent<LevelTrap> ().HitByCharacterAction (this.gameObject);
      }
    }
  }

  // on trigger stay
  void OnTriggerStay (Collider other) {
    // if player is not active or character state is dead return
    if (active == false || state == GameData.CharacterState.dead)
      return;
    // if trap tag
    if (other.CompareTag ("LevelTrap") && other.GetComponent<LevelTrap> ().dangerous == true) {
      // if other game controller not pit and not no landing area
      if (other.GetComponent<LevelTrap> ().levelTrap != GameData.LevelTraps.pit && other.GetComponent<LevelTrap> ().levelTrap != GameData.LevelTraps.noLandingArea) {
        // call LevelControl CreateBloodParticles
        LevelControl.instance.CreateBloodParticles (transform.position + Vector3.up, Quaternion.LookRotation (other.transform.position - transform.position), true, false, playerNumber, teamNumber);
      }
      // call CameraController ActivateScreenShake
      CameraController.instance.ActivateScreenShake (0.035f, 0.5f);
      // if local player, the only one with an input player
      if (isLocalPlayer) {
        // call VibratePlayerController
        VibratePlayerController (0.5f, 0.05f);
      }
      // if pusher
      if (pusher) {
        // object
        GameObject currentPusher=null;
        // if pusher is active
        if (pusher.activeInHierarchy) {
          // set current pusher
          currentPusher = pusher;
        // else
        } else {
          // set current pusher
          currentPusher = other.gameObject;
        }
        // call LevelControl ActivateDeathEffectScreen
        LevelControl.instance.ActivateDeathEffectScreen (transform.position, playerNumber, currentPusher, this.gameObject);
        //if pusher tag player
        if (pusher.CompareTag ("Player")) {
          // call PlayerController UpdateKillCount
          pusher.GetComponent<PlayerController> ().UpdateKillCount (1, pusher.GetComponent<PlayerController> ().teamNumber);
          // if pusher tag bot
        } else if (pusher.CompareTag ("Bot")) {
          // call BotController UpdateKillCount
          pusher.GetComponent<BotController> ().UpdateKillCount (1, pusher.GetComponent<BotController> ().teamNumber);
        }
      }
      // audio clip
      AudioClip trapSound = null;
      // switch LevelTraps
      switch (other.GetComponent<LevelTrap>().levelTrap) {
        case GameData.LevelTraps.lowBarrelSpikes:
        case GameData.LevelTraps.highBarrelSpikes:
          // set trap sound
          trapSound = other.GetComponent<LevelTrap> ().levelTrapSound;
          break;
        case GameData.LevelTraps.train:
          // set trap sound
          trapSound = other.GetComponent<LevelTrap> ().trainComp.trainHitCharacterSound;
          break;
        case GameData.LevelTraps.truck:
          // set trap sound
          trapSound = other.GetComponent<LevelTrap> ().truckComp.truckHitCharacterSound;
          break;
        case GameData.LevelTraps.wreckingBall:
          // set trap sound
          trapSound = other.GetComponent<LevelTrap> ().wreckingBallComp.wreckingBallHitCharacterSound;
          break;
        default:
          break;
      }
      // if trap sound
      if (trapSound) {
        GameObject soundEffectObject = NetworkObjectPooler.instance.GetSoundEffectControl();
        soundEffectObject.SetActive(true);
        soundEffectObject.GetComponent<SoundEffectController>().SoundEffectInitSetup(trapSound);
      }

      // character ragdoll external velocity
      Vector3 ragdollVelocity = Vector3.zero;
      // switch level traps
      switch (other.GetComponent<LevelTrap>().levelTrap) {
        // level trap floor spikes
        case GameData.LevelTraps.floorSpikes:
        // level trap bear trap
        case GameData.LevelTraps.bearTrap:
        // level trap fire trap
        case GameData.LevelTraps.fireTrap:
          // set ragdoll velocity
          ragdollVelocity = Vector3.up * 3.0f;
          break;
        // level trap low barrel spikes
        case GameData.LevelTraps.lowBarrelSpikes:
        // level trap high barrel spikes
        case GameData.LevelTraps.highBarrelSpikes:
          // set ragdoll velocity
          ragdollVelocity = other.transform.position - transform.position;
          ragdollVelocity.y = 0.0f;
          ragdollVelocity *= 12.0f;
          break;
        // level trap pit
        case GameData.LevelTraps.pit:
          // set ragdoll velocity
          ragdollVelocity = other.transform.position - transform.position;
          ragdollVelocity.y = 0.0f;
          ragdollVelocity *= 5.0f;
          break;
        // level trap train
        case GameData.LevelTraps.train:
          // set ragdoll velocity
          ragdollVelocity = transform.position - other.transform.position;
          ragdollVelocity.y = 0.0f;
          ragdollVelocity *= 0.75f;
          break;
        // level trap truck
        case GameData.LevelTraps.truck:
          // set ragdoll velocity
          ragdollVelocity = transform.position - other.transform.position;
          ragdollVelocity.y = 0.0f;
          ragdollVelocity *= 10.0f;
          break;
      }
      // call Rpc CreateRagdoll
      RpcCreateRagdoll(ragdollVelocity);
    }
  }

  // player stand state
  void PlayerStandState () {
    // call PlayerMovementInput
    PlayerMovementInput ();
    // call PlayerMovementAnimation
    PlayerMovementAnimation ();
    // call PlayerRotation
    PlayerRotation ();
    // call PlayerAction
    PlayerAction ();
  }

  // player aim state
  void PlayerAimState () {
    // if player is not holding aim button
    if (rewiredPlayer.GetButton("Aim")==false) {
      // set character state stand
      state = GameData.CharacterState.stand;
      // set character animation state stand
      animationState = GameData.CharacterAnimation.stand;
      // return
      return;
    }
    // strafe axis
    strafe = rewiredPlayer.GetAxis("Strafe");
    // move axis
    move = rewiredPlayer.GetAxis("Move");
    // if strafe or move
    if (strafe != 0.0f || move != 0.0f) {
      // set rotation direction
      rotationDirection = Quaternion.LookRotation (new Vector3 (strafe, 0.0f, move).normalized);
      // set rotation direction
      rotationDirection.x = 0.0f;
      // set rotation direction
      rotationDirection.z = 0.0f;
      // else
    } else {
      // set rotation direction
      rotationDirection = transform.rotation;
    }
    // call PlayerAction
    PlayerAction ();
  }

  // player roll state
  void PlayerRollState () {
    // set velocity
    agentComp.velocity = transform.forward.normalized * rollSpeed;
  }
  // player attack state
  void PlayerAttackState () {
  }
  // player defend state
  void PlayerDefendState () {
  }
  // player hit state
  void PlayerHitState () {}
  // player wait state
  void PlayerWaitState () {}

  // player movement input
  void PlayerMovementInput () {
    // strafe axis
    strafe = rewiredPlayer.GetAxis("Strafe");
    // move axis
    move = rewiredPlayer.GetAxis("Move");
    // if strafe or move
    if (strafe!=0.0f || move!=0.0f) {
      // speed
      speed += accelerationSpeed;
      // else
    } else {
      // speed
      speed = 0.0f;
    }
    // clamp speed value
    speed = Mathf.Clamp (speed, 0.0f, runSpeed);
  }

  // player movement animation
  void PlayerMovementAnimation () {
    // if strafe or move
    if (strafe != 0.0f || move != 0.0f) {
      // set character animation state
      animationState = GameData.CharacterAnimation.run;
      // else
    } else {
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
    }
  }

  // player rotation
  void PlayerRotation () {
    // if movement
    if (moveDirection.x != 0.0f || moveDirection.z != 0.0f) {
      // rotationdirection
      rotationDirection = Quaternion.LookRotation (moveDirection);
      rotationDirection.x = 0.0f;
      rotationDirection.z = 0.0f;
      // else
    } else {
      // set rotation direction
      rotationDirection = transform.rotation;
    }
  }

  // player action
  void PlayerAction () {
    // if aim button
    if (rewiredPlayer.GetButton("Aim") && state != GameData.CharacterState.aim) {
      // call PlayerAim
      PlayerAim ();
      // else if roll button down
    } else if (rewiredPlayer.GetButtonDown("Roll")) {
      // call PlayerRoll
      PlayerRoll ();
      // else if attack button down
    } else if (rewiredPlayer.GetButtonDown("Attack")) {
      // call PlayerMeleeAttack
      PlayerMeleeAttack ();
      // else if defend button down
      } else if (rewiredPlayer.GetButtonDown("Defend")) {
        // call defend
        PlayerDefend ();
        // else if shoot button down
      } else if (rewiredPlayer.GetButtonDown("Shoot")) {
        // call ranged attack
        PlayerRangedAttack ();
      }
  }

  // player aim
  void PlayerAim () {
    // set character state aim
    state = GameData.CharacterState.aim;
    // set character animation state stand
    animationState = GameData.CharacterAnimation.stand;
    // speed
    speed = 0.0f;
  }
  // player roll
  void PlayerRoll () {
    // if roll
    if (roll) {
      // set velocity
      agentComp.velocity = Vector3.zero;
      agentComp.velocity = transform.forward.normalized * rollSpeed;
      // movement
      move = 0.0f;
      // movement
      strafe = 0.0f;
      // movement speed
      speed = rollSpeed;
      // call UpdateCharacterController
      UpdateCharacterController (false);
      // call UpdateTrailRenderers
      UpdateTrailRenderers (true);
      // roll
      roll = false;
      // set state
      state = GameData.CharacterState.roll;
      // animator roll
      animComp.SetTrigger (rollHash);
    }
  }

  // player attack
  void PlayerMeleeAttack () {
    // if melee weapon and attack
    if ((meleeWeapon != null) && attack) {
        // set velocity
        agentComp.velocity = Vector3.zero;
        // local vector
        Vector3 localMove = Vector3.zero;
      // local vector
      localMove = new Vector3 (strafe, 0.0f, move).normalized;
      // if local vector zero
      if (localMove == Vector3.zero) {
        // rotation
        rotationDirection = transform.rotation;
        // else
      } else {
          // rotationdirection
          rotationDirection = Quaternion.LookRotation (localMove);
          rotationDirection.x = 0.0f;
          rotationDirection.z = 0.0f;
      }
        // set velocity
        agentComp.velocity = localMove * attackSpeed;
        // movement
        move = 0.0f;
        // movement
        strafe = 0.0f;
        // speed
        speed = attackSpeed;
        // attack
        attack = false;
        // set state
        state = GameData.CharacterState.attack;
        // animator attack
        animComp.SetTrigger (attackHash);
        // call Cmd ActivateMeleeWeaponAttack
        CmdActivateMeleeWeaponAttack ();
        // play
        audioComp.Play ();
      }
  }
  // player defend
  void PlayerDefend () {
    // if melee weapon and defend
    if ((meleeWeapon != null) && defend) {
      // defend
      defend = false;
      // speed
      speed = 0.0f;
      // set state
      state = GameData.CharacterState.defend;
      // animator defend
      animComp.SetTrigger (defendHash);
      // call Cmd Activate melee weapon defend
      CmdActivateMeleeWeaponDefend ();
    }
  }
  // player ranged attack
  void PlayerRangedAttack () {
    // if rangedWeapon and rangedAttack
    if ((rangedWeapon != null) && rangedAttack) {
      // if mine and ammo left
      if (rangedWeapon.bulletType == GameData.BulletType.mine && rangedWeapon.ammo > 0) {
        // call RangedWeaponShoot
        RangedWeaponShoot();
      // else
      } else {
        // call playerController AimAssistance
        AimAssistance ();
          // call Cmd PutRangedWeaponInPlayersHands
          CmdPutRangedWeaponInPlayersHands ();
        // roll
        roll = false;
        // attack
        attack = false;
        // defend
        defend = false;
        // rangedAttack
        rangedAttack = false;
        // animator ranged attack
        animComp.SetTrigger (rangedAttackHash);
      }
    }
  }
  // reset roll state
  public void ResetRollState () {
    // cancel invoke
    CancelInvoke ("ResetRollState");
    // if not local will return
    if (!isLocalPlayer)
      return;
    // if state roll
    if (state == GameData.CharacterState.roll) {
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
      // set velocity
      agentComp.velocity = Vector3.zero;
      // call UpdateCharacterController
      UpdateCharacterController (true);
      // call UpdateTrailRenderers
      UpdateTrailRenderers (false);
      // call ResetStateToStand
      ResetStateToStand ();
    }

    // invoke ResetRoll
    Invoke ("ResetRoll", 0.3f);
  }
  // reset attack state
  public void ResetAttackState () {
    // cancel invoke
    CancelInvoke ("ResetAttackState");
    // if state attack
    if (state == GameData.CharacterState.attack) {
      // set player state
      state = GameData.CharacterState.wait;
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
      // set velocity
      agentComp.velocity = Vector3.zero;
      // invoke ResetStateToStand
      Invoke ("ResetStateToStand", 0.05f);
    }
    // if melee weapon
    if (meleeWeapon != null) {
      // call NetworkMeleeWeaponController DeactivateAttackMode
      meleeWeaponController.DeactivateAttackMode ();
    }
    // invoke
    Invoke ("ResetAttack", 0.3f);
  }
  // reset defend state
  public void ResetDefendState () {
    // cancel invoke
    CancelInvoke ("ResetDefendState");
    // if state defend
    if (state == GameData.CharacterState.defend) {
      // set player state
      state = GameData.CharacterState.stand;
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
    }
    // if melee weapon
    if (meleeWeapon != null) {
      // call NetworkMeleeWeaponController DeactivateDefendMode
      meleeWeaponController.DeactivateDefendMode ();
    }
    // invoke
    Invoke ("ResetDefend", 0.2f);
  }
  // reset hit state
  public void ResetHitState () {
    // cancel invoke
    CancelInvoke ("ResetHitState");
    // if state hit
    if (state == GameData.CharacterState.hit) {
      // set velocity
      agentComp.velocity = Vector3.zero;
      // invoke
      Invoke ("ResetStateToStand", 0.05f);
    }
    // pusher
    pusher = null;
  }
  // reset state to stand
  void ResetStateToStand () {
    // cancel invoke
    CancelInvoke ("ResetStateToStand");
    // if player is not dead
    if (state != GameData.CharacterState.dead) {
      // pusher
      pusher = null;
      // state
      state = GameData.CharacterState.stand;
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
    }
  }

  // reset roll
  void ResetRoll () {
      // cancel invoke
      CancelInvoke ("ResetDash");
      // roll true
      roll = true;
  }
  // reset attack
  public void ResetAttack () {
      // cancel invoke
      CancelInvoke ("ResetAttack");
      // attack true
      attack = true;
  }
  // reset defend
  public void ResetDefend () {
    // cancel invoke
    CancelInvoke ("ResetDefend");
    // defend true
    defend = true;
  }
  // reset ranged attack
  public void ResetRangedAttack () {
    // cancel invoke
    CancelInvoke ("ResetRangedAttack");
    // ranged attack true
    rangedAttack = true;
    // has player shot
    hasPlayerShot = false;
  }
  // respawn
  void Respawn () {
    // cancel invoke
    CancelInvoke ("Respawn");
    // call Cmd ResetPlayerOnAllClients
    CmdResetPlayerOnAllClients ();
  }

  // stop controller vibrating
  void StopControllerVibrating () {
    // cancel invoke
    CancelInvoke ("StopControllerVibrating");
    // stop vibration
    Rewired.ReInput.players.GetPlayer (0).controllers.Joysticks[0].StopVibration ();
  }

  // dust coroutine
  IEnumerator WalkingDust () {
    // while character state is not dead
    while (state != GameData.CharacterState.dead) {
      // if speed does not equal zero or agentComp velocity does not equal zero
      if (speed != 0.0f || agentComp.velocity != Vector3.zero) {
        // emit game object
        walkingDustParticles.Emit (4);
      }
      // wait some time
      yield return new WaitForSeconds (0.05f);
    }
  }

  // Cmd Reset Player Data
  [Command]
  public void CmdResetPlayerData (string newPlayerName, Color newPlayerColor, int newPlayerScore) {
    // set playername
    playerName = newPlayerName;
    // set player color
    playerColor = newPlayerColor;
    // player score starts from zero on the server
    playerScore = 0;
  }

  // Cmd Reset Player On All Clients
  [Command]
  public void CmdResetPlayerOnAllClients () {
    // Rpc Reset Player On All Clients
    RpcResetPlayerOnAllClients ();
  }

  // Cmd update state on server
  [Command]
  void CmdUpdateStateOnServer (GameData.CharacterState newState) {
    // if not localPlayer
    if (!isLocalPlayer)
      // set state
      state = newState;
  }

  // Cmd Activate Melee Weapon Attack
  [Command]
  public void CmdActivateMeleeWeaponAttack () {
    // if state not dead and melee weapon exists
    if (state != GameData.CharacterState.dead && meleeWeapon) {
      // call Rpc holding weapon
      RpcHoldMeleeWeapon (true);
      // call ActivateAttackMode
      meleeWeaponController.ActivateAttackMode ();
    }
  }
  // Cmd Activate Melee Weapon Defend
  [Command]
  public void CmdActivateMeleeWeaponDefend () {
    // if state not dead and melee weapon exists
    if (state != GameData.CharacterState.dead && meleeWeapon) {
      // call Rpc holding weapon
      RpcHoldMeleeWeapon (false);
      // call ActivateDefendMode
      meleeWeaponController.ActivateDefendMode ();
    }
  }
  // Cmd PutRangedWeaponInPlayersHands
  [Command]
  public void CmdPutRangedWeaponInPlayersHands() {
    // if state not dead
    if (state != GameData.CharacterState.dead) {
      // call Rpc player hold ranged weapon
      RpcHoldRangedWeapon ();
    }
  }
  // Cmd Ranged Weapon Shoot
  [Command]
  public void CmdRangedWeaponShoot(Vector3 startPos, Quaternion startRot) {
    // if state is not dead
    if (state!=GameData.CharacterState.dead) {
      // if ammo
      if (rangedWeapon.ammo>0) {
        // call ranged weapon attack
        rangedWeapon.ServerAttack(startPos, startRot);
        // call Rpc player ranged weapon shoot effect
        RpcRangedWeaponShootEffect(startPos,startRot, false);
      // else
      } else {
        // call Rpc player ranged weapon shoot effect
        RpcRangedWeaponShootEffect(startPos,startRot, true);
      }
    }
  }

  // Rpc Reset Player On All Clients
  [ClientRpc]
  public void RpcResetPlayerOnAllClients () {
    // call ResetPlayer
    ResetPlayer (0, 0);
  }

  // Rpc player hold melee weapon
  [ClientRpc]
  void RpcHoldMeleeWeapon (bool attackMode) {
    // melee weapon transform parent
    meleeWeapon.transform.SetParent (meleeWeaponHand);
    // melee weapon transform position
    meleeWeapon.transform.position = meleeWeaponHand.transform.position;
    // melee weapon transform rotation
    meleeWeapon.transform.rotation = meleeWeaponHand.transform.rotation;
    // if attack mode
    if (attackMode == true) {
      // call NetworkMeleeWeaponController ActivateAttackEffect
      meleeWeaponController.ActivateAttackEffect ();
    }
  }

  // Rpc player hold ranged weapon
  [ClientRpc]
  void RpcHoldRangedWeapon () {
    // ranged weapon transform parent
    rangedWeapon.transform.SetParent (rangedWeaponHand);
    // ranged weapon transform position
    rangedWeapon.transform.position = rangedWeaponHand.transform.position;
    // ranged weapon transform rotation
    rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;
  }

  // Rpc Ranged Weapon Shoot Effect
  [ClientRpc]
  void RpcRangedWeaponShootEffect(Vector3 startPos, Quaternion startRot, bool isClipEmpty) {
    // muzzle flash
    rangedWeapon.MuzzleFlash (startPos, startRot, isClipEmpty);
  }

  // Rpc Pushback
  [ClientRpc]
  void RpcPushback (GameObject newPusher, Vector3 newExternalVelocity) {
    // if local player
    if (isLocalPlayer) {
      // cancel invoke
      CancelInvoke ("ResetHitState");
      // if new pusher and new pusher does not equal gameobject
      if (newPusher != null && newPusher != this.gameObject) {
        // pusher
        pusher = newPusher;
      }
      // speed
      speed = 0.0f;
      // set velocity
      agentComp.velocity = newExternalVelocity;
      // player state
      state = GameData.CharacterState.hit;
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
      // invoke
      Invoke ("ResetHitState", 0.6f);
    }
  }

  // Rpc melee weapon sound
  [ClientRpc]
  void RpcMeleeWeaponSound (int newSound) {
    // if new sound zero
    if (newSound == 0) {
      // call Melee Weapon Hit Effect
      meleeWeaponController.PlayWeaponHitEffect();
    // if new sound one
    } else if (newSound == 1) {
      // call Melee Weapon Kill Effect
      meleeWeaponController.PlayWeaponKillEffect();
      // else
    } else {
      // debug log error
      Debug.LogError ("This code should not be reached");
    }
  }

  // Rpc melee hit particle effect
  [ClientRpc]
  void RpcMeleeHitParticleEffect(Vector3 newPos) {
    // call NetworkControl create spark particles
    NetworkControl.instance.CreateSparkParticles(newPos);
  }

  // Rpc bullet hit sound
  [ClientRpc]
  void RpcBulletHitSound(int newSound) {
    // call NetworkControl create bullet audio
    NetworkControl.instance.CreateBulletAudio(newSound);
  }

  // Rpc bullet hit particles
  [ClientRpc]
  void RpcBulletHitParticles(Vector3 newPos, Quaternion newRot) {
    // call NetworkControl Create Bullet Hit Particles
    NetworkControl.instance.CreateBulletHitParticles(newPos,newRot);
  }

  // Rpc bullet explosion particles
  [ClientRpc]
  void RpcBulletExplosionParticles(Vector3 newPos) {
    // call NetworkControl Create Explosion Particles
    NetworkControl.instance.CreateExplosionParticles(newPos);
  }

  // Rpc blood particles
  [ClientRpc]
  void RpcBloodParticles(Vector3 newPos, Quaternion newRot, int newCharNum, int newTeamNum) {
    // call NetworkControl Create Blood Particles
    NetworkControl.instance.CreateBloodParticles(newPos,newRot, newCharNum, newTeamNum);
  }

  // Rpc ScreenShake Effect
  [ClientRpc]
  void RpcScreenShakeEffect(float newTime, float newStrength) {
    // if local player
    if (isLocalPlayer) {
      // CameraController ActivateScreenShake
      CameraController.instance.ActivateScreenShake (newTime, newStrength);
    }
  }

  // Rpc vibrate controller
  [ClientRpc]
  void RpcVibrateController(float newStrength, float newDuration) {
    // if local player
    if (isLocalPlayer) {
      // call vibrate player controller
      VibratePlayerController(newStrength, newDuration);
    }
  }

  // play melee weapon sound effect
  public void PlayMeleeWeaponSoundEffect(int soundType) {
    // call Rpc melee weapon sound
    RpcMeleeWeaponSound(soundType);
  }
  // create melee weapon hit particle effect
  public void CreateMeleeWeaponHitEffect(Vector3 particlePos) {
    // call Rpc melee hit particle effect
    RpcMeleeHitParticleEffect(particlePos);
  }

  // play bullet hit sound effect
  public void PlayBulletHitSoundEffect(int soundType) {
    // Rpc Bullet Hit Sound
    RpcBulletHitSound(soundType);
  }
  // create bullet hit particles
  public void CreateBulletHitParticles(Vector3 hitPos, Quaternion hitRot) {
    // call Rpc Bullet Hit Particles
    RpcBulletHitParticles(hitPos, hitRot);
  }
  // create bullet explosion particles
  public void CreateBulletExplosionParticles(Vector3 explosionPos) {
    // Rpc Bullet Explosion Particles
    RpcBulletExplosionParticles(explosionPos);
  }

  // create blood particles
  public void CreateBloodParticles(Vector3 bloodParticlePos, Quaternion bloodParticleRot, int charNum, int charTeamNum) {
    // Rpc Blood Particles
    RpcBloodParticles(bloodParticlePos, bloodParticleRot, charNum, charTeamNum);
  }

  // activate screenshake
  public void ActivateScreenShake(float screenShakeTime, float screenShakeStrength) {
    // Rpc ScreenShake Effect
    RpcScreenShakeEffect(screenShakeTime, screenShakeStrength);
  }
  // activate vibration
  public void ActivateControllerVibration(float vibrateStrength, float vibrateDuration) {
    // Rpc vibrate controller
    RpcVibrateController(vibrateStrength, vibrateDuration);
  }

  // update kill count
  public void UpdateKillCount(int newKillAmount, int victimTeamNumber) {
    // if local player or server
    if (isLocalPlayer || isServer) {
      // if game mode is online
      if (GameData.gameMode == GameData.GameMode.online) {
        // if multi player match type is single
        if (GameData.multiplayerMatchType == GameData.MatchType.score) {
          // debug log error
          Debug.LogError("Update Stats");
          // UpdateScore
          UpdateScore(newKillAmount);
        // else
        } else {
          // debug log error
          Debug.LogError("This code should not be reached");
        }
      }
    }
  }

  // update score
  void UpdateScore(int newPointAmount) {
    // if game mode is online
    if (GameData.gameMode == GameData.GameMode.online) {
      // if multi player match type is single
      if (GameData.multiplayerMatchType == GameData.MatchType.score) {
        // plus killAmount to player score syncvar
        playerScore = playerScore + newPointAmount;
        // if score greater or equal to match limit
        if (playerScore >= GameData.multiplayerMatchLimit)
          // PlayerWon
          PlayerWon();
      // else if multi player match type is team
      } else {
        // debug log error
        Debug.LogError("This code should not be reached");
      }
    }
  }

  // update score
  public void UpdateScoreExternal(int newPointAmount) {
    // if game mode is online
    if (GameData.gameMode == GameData.GameMode.online) {
      // if multi player match type is single
      if (GameData.multiplayerMatchType == GameData.MatchType.score) {
        // plus killAmount to player score syncvar
        playerScore = playerScore + newPointAmount;
        // if score greater or equal to match limit
        if (playerScore >= GameData.multiplayerMatchLimit)
          // PlayerWon
          PlayerWon();
        // else if multi player match type is team
      } else {
        // debug log error
        Debug.LogError("This code should not be reached");
      }
    }
  }

  // update death count
  void UpdateDeathCount() {
    // if local player or server
    if (isLocalPlayer || isServer) {
      // if game mode is online
      if (GameData.gameMode == GameData.GameMode.online) {
        // if multi player match type is single
        if (GameData.multiplayerMatchType == GameData.MatchType.score) {
          // debug log error
          Debug.LogError("Update Stats");
        // else
        } else {
          // debug log error
          Debug.LogError("This code should not be reached");
        }
      }
    }
  }

  // vibrate player controller
  public void VibratePlayerController(float vibrateStrength, float vibrateDuration) {
    // if controller
    if (rewiredPlayer.controllers.joystickCount>0 && rewiredPlayer.controllers.Joysticks[0].supportsVibration)
    {
      // cancel invoke
      CancelInvoke ("StopControllerVibrating");
      // vibration
      rewiredPlayer.controllers.Joysticks[0].SetVibration(vibrateStrength,vibrateStrength);
      // vibration duration
      Invoke("StopControllerVibrating", vibrateDuration);
    }
  }

  // update player name sync var
  void OnNameChanged(string value) {
    // network player name
    playerName = value;
    // game object name
    gameObject.name = value;
    // player name text
    playerNameText.text = value;
  }

  // update player color sync var
  void OnColorChanged(Color value) {
    // network player color
    playerColor = value;
    // mesh
    MaterialPropertyBlock newColor = new MaterialPropertyBlock ();
    // newcolor
    mesh.GetPropertyBlock (newColor);
    // set color
    newColor.SetColor ("_CColor", value);
    // mesh
    mesh.SetPropertyBlock (newColor);
  }

  // update player score sync var
  void OnScoreChanged(int value) {
    // network player score
    playerScore = value;
    // text
    playerScoreText.text = value.ToString ();
  }

  // update player custom settings
  void UpdatePlayerCustomSettings() {
    // game object name
    gameObject.name = playerName;
    // player name text
    playerNameText.text = playerName;
    // player score text
    playerScoreText.text = playerScore.ToString ();
    // mesh
    MaterialPropertyBlock newColor = new MaterialPropertyBlock();
    // new color
    mesh.GetPropertyBlock(newColor);
    // set color
    newColor.SetColor("_CColor", playerColor);
    // mesh
    mesh.SetPropertyBlock(newColor);
  }

  // player won
  [Server]
  public void PlayerWon () {
    // for player list
    for (int i = 0; i < players.Count; i++) {
      // rpc player won
      players [i].RpcGameOver (this.netId, this.playerName);
    }
    // invoke BackToLobby
    Invoke("BackToLobby",4.0f);
  }

  // rpc player won
  [ClientRpc]
  void RpcGameOver(NetworkInstanceId networkId, string name) {
    // if local player
    if (isLocalPlayer) {
      // if network id equal id
      if (this.netId == networkId) {
        // debug log
        Debug.Log("You are the winner");
        // set camera to zoom on player
        CameraController.instance.UpdateCameraType(GameData.CameraType.levelWinner, this.transform);
        // else
      } else {
        // debug log
        Debug.Log(name+" WON THE MATCH");
      }
    }
  }

  // back to lobby
  void BackToLobby () {
    // CancelInvoke
    CancelInvoke("BackToLobby");
    // the server takes every player back to the lobby scene
    CustomLobbyManager.instance.ServerReturnToLobby();
  }

  // initialize player
  void InitializePlayer() {
    // if player not init
    if (!playerInit) {
      // player init
      playerInit = true;
      // animator
      animComp = GetComponent<NetworkAnimator>();
      // character controller
      charControlComp = GetComponent<CharacterController>();
      // collider
      colliderComp = GetComponent<CapsuleCollider>();
      // nav mesh
      agentComp = GetComponent<NavMeshAgent>();
      // audio source
      audioComp = GetComponent<AudioSource>();
      // rotation
      rotationDirection = transform.rotation;
      // speed
      speed = 0.0f;
      // roll speed
      rollSpeed = 11.0f;
      // attack speed
      attackSpeed = 15.0f;
      // animator parameters converted to integer via a hash for performance reasons
      // animator legs is moving
      isMovingHash = Animator.StringToHash("isMoving");
      // animator legs roll
      rollHash = Animator.StringToHash("roll");
      // animator melee attack
      attackHash = Animator.StringToHash("attack");
      // animator defend
      defendHash = Animator.StringToHash("defend");
      // animator ranged attack
      rangedAttackHash = Animator.StringToHash("rangedAttack");
      // animator melee weapon
      hasMeleeWeaponHash = Animator.StringToHash("hasMeleeWeapon");
      // for body parts
      for (int i = 0; i < bodyParts.Length; i++) {
        // body part colliders is trigger true
        bodyParts [i].GetComponent<Collider> ().isTrigger = true;
        // body part colliders active false
        bodyParts [i].GetComponent<Collider> ().enabled = false;
        // body part rigidbody is kinematic true
        bodyParts [i].GetComponent<Rigidbody> ().isKinematic = true;
        // body part rigidbody use gravity false
        bodyParts [i].GetComponent<Rigidbody> ().useGravity = false;
        // body part rigidbody detect collisions false
        bodyParts [i].GetComponent<Rigidbody> ().detectCollisions = false;
      }
      // particle system material
      MaterialPropertyBlock walkingDustParticlesColor = new MaterialPropertyBlock();
      // walkingDustParticles get renderer
      walkingDustParticles.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(walkingDustParticlesColor);
      // set color
      walkingDustParticlesColor.SetColor("_Color", GameData.GetWalkingDustColor());
      // walkingDustParticles get renderer
      walkingDustParticles.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(walkingDustParticlesColor);
      // if teamMode
      if (GameData.teamMode) {
        // collider component enabled true
        colliderComp.enabled = true;
        // player cape game object active true
        playerCape.SetActive (true);
        // else
      } else {
        // collider component enabled false
        colliderComp.enabled = false;
        // player cape game object active false
        playerCape.SetActive (false);
      }
      // if local player
      if (isLocalPlayer) {
        // call Cmd ResetPlayer Data
        CmdResetPlayerData(NetworkControl.instance.playerName, GameData.GetColor(NetworkControl.instance.playerColor), 0);
      }
    }
  }

  // reset player
  public void ResetPlayer(int newPlayerNumber, int newTeamNumber) {
    // call InitrializePlayer
    InitializePlayer();
    // call UpdatePlayerCustomSettings
    UpdatePlayerCustomSettings();
    // mesh renderer
    mesh.enabled = true;
    // character controller
    charControlComp.enabled = true;
    // nav mesh enabled
    agentComp.enabled = true;
    // player canvas
    playerCanvas.SetActive(true);
    // player number
    playerNumber = newPlayerNumber;
    // team number
    teamNumber = newTeamNumber;
    // player state
    state = GameData.CharacterState.stand;
    // set character animation state
    animationState = GameData.CharacterAnimation.stand;
    // active
    active = true;
    // melee weapon
    meleeWeapon.SetActive(true);
    // ranged weapon
    rangedWeapon.gameObject.SetActive(true);
    // call PutMeleeWeaponAway
    PutMeleeWeaponAway();
    // call ResetRangedWeapon
    ResetRangedWeapon();

    // if local player
    if (isLocalPlayer) {
      // player state
      state = GameData.CharacterState.stand;
      // call Cmd update state on server
      CmdUpdateStateOnServer(state);
      // set character animation state
      animationState = GameData.CharacterAnimation.stand;
      // active
      active = true;
      // pusher
      pusher = null;
      // movedirection
      moveDirection = Vector3.zero;
      // roll
      roll = true;
      // attack
      attack = true;
      // defend
      defend = true;
      // ranged attack
      rangedAttack = true;
      // has player shot
      hasPlayerShot = false;
      // speed
      speed = 0.0f;
      // call UpdatePlayerMaxRunSpeed
      UpdatePlayerMaxRunSpeed (0.0f);
      // set rotation
      transform.rotation = transform.rotation;
      // call UpdateTrailRenderers
      UpdateTrailRenderers (false);
      // get player
      rewiredPlayer = Rewired.ReInput.players.GetPlayer(0);
      // set controller map enabled
      rewiredPlayer.controllers.maps.SetMapsEnabled(true,"Gameplay");
      // animComp has melee weapon
      animComp.animator.SetBool (hasMeleeWeaponHash, true);
      // walking dust
      StartCoroutine (WalkingDust ());
    // if server
    } else if (isServer) {
      // call NetworkMeleeWeaponController DeacivateAttackMode
      meleeWeaponController.DeactivateAttackMode ();
      // call NetworkMeleeWeaponController DeactivateDefendMode
      meleeWeaponController.DeactivateDefendMode ();
      // if not local player or server
    } else {
      // call UpdateTrailRenderers
      UpdateTrailRenderers (false);
      // nav mesh enabled
      agentComp.enabled = false;
      // character controller enabled
      charControlComp.enabled = true;
    }
    // character spawn particle instantiate
    GameObject newCharacterSpawnParticle = NetworkObjectPooler.instance.GetCharacterSpawnParticle();
    // new character spawn particle transform position
    newCharacterSpawnParticle.transform.position = transform.position + new Vector3(0, 1.0f, 0);
    // new character spawn particle set active
    newCharacterSpawnParticle.SetActive(true);
    // character spawn position particle instantiate
    GameObject newCharacterSpawnPositionParticle = NetworkObjectPooler.instance.GetCharacterSpawnPositionParticle();
    // new character spawn position particle transform position
    newCharacterSpawnPositionParticle.transform.position = transform.position + new Vector3(0, 0.15f, 0);
    // new character spawn position particle color
    MaterialPropertyBlock newColor = new MaterialPropertyBlock();
    // new character spawn position particle get render property block
    newCharacterSpawnPositionParticle.GetComponent<ParticleSystemRenderer>().GetPropertyBlock(newColor);
    // new character spawn position particle set color
    newColor.SetColor("_Color", playerColor);
    // new character spawn position particle set property block
    newCharacterSpawnPositionParticle.GetComponent<ParticleSystemRenderer>().SetPropertyBlock(newColor);
    // new character spawn position particle set active
    newCharacterSpawnPositionParticle.SetActive(true);
  }

  // put melee weapon away
  public void PutMeleeWeaponAway () {
    // if state not dead and melee weapon exists
    if (state != GameData.CharacterState.dead && meleeWeapon) {
      // call melee weapon controller pickup
      meleeWeaponController.Pickup(this.gameObject, meleeWeaponHolder, NetworkControl.instance.playerColor);
      // melee weapon transform parent
      meleeWeapon.transform.SetParent (meleeWeaponHolder);
      // melee weapon transform position
      meleeWeapon.transform.position = meleeWeaponHolder.transform.position;
      // melee weapon transform rotation
      meleeWeapon.transform.rotation = meleeWeaponHolder.transform.rotation;
      // if local player
      if (isLocalPlayer) {
        // animComp has melee weapon
        animComp.animator.SetBool (hasMeleeWeaponHash, true);
      }
    }
  }
  // check what to do with ranged weapon
  public void RangedWeaponShoot () {
    // if state not dead and ranged weapon exists
    if (state != GameData.CharacterState.dead && rangedWeapon) {
      // if ranged weapon parent does not equal ranegdWeaponHand
      if (rangedWeapon.transform.parent != rangedWeaponHand) {
        // if not mine or ammo less than one
        if (rangedWeapon.bulletType != GameData.BulletType.mine || rangedWeapon.ammo <= 0) {
          // ranged weapon transform parent
          rangedWeapon.transform.SetParent (rangedWeaponHand);
          // ranged weapon transform position
          rangedWeapon.transform.position = rangedWeaponHand.transform.position;
          // ranged weapon transform rotation
          rangedWeapon.transform.rotation = rangedWeaponHand.transform.rotation;
          // if local player
          if (isLocalPlayer) {
            // call Cmd PutRangedWeaponInPlayersHands
            CmdPutRangedWeaponInPlayersHands();
          }
        }
      }
      // if local player and not hasPlayerShot
      if (isLocalPlayer && hasPlayerShot == false){
        // call Cmd ranged weapon shoot
        CmdRangedWeaponShoot(rangedWeapon.transform.position + transform.forward,transform.rotation);
        // bullet type
        switch(rangedWeapon.bulletType) {
          // pistol
          case GameData.BulletType.pistol:
            // invoke
            Invoke("ResetRangedAttack", 0.25f);
            break;
          // arrow
          case GameData.BulletType.arrow:
            // invoke
            Invoke("ResetRangedAttack", 0.3f);
            break;
          // disc
          case GameData.BulletType.disc:
            // invoke
            Invoke("ResetRangedAttack", 0.35f);
            break;
          // mine
          case GameData.BulletType.mine:
            // invoke
            Invoke("ResetRangedAttack", 0.4f);
            break;
          // bounce
          case GameData.BulletType.bounce:
            // invoke
            Invoke("ResetRangedAttack", 0.4f);
            break;
          // grenade
          case GameData.BulletType.grenade:
            // invoke
            Invoke("ResetRangedAttack", 0.5f);
            break;
          // rocket
          case GameData.BulletType.rocket:
            // invoke
            Invoke("ResetRangedAttack", 0.6f);
            break;
          default:
            // debug
            Debug.LogError("Bullet type not set");
            break;
        }
        // roll
        roll = true;
        // attack
        attack = true;
        // defend
        defend = true;
        // hasplayer shot
        hasPlayerShot = true;
      }
    }
  }
  // put ranged weapon away
  public void PutRangedWeaponAway () {
    // if state not dead and ranged weapon exists
    if (state != GameData.CharacterState.dead && rangedWeapon) {
      // ranged weapon transform parent
      rangedWeapon.transform.SetParent (rangedWeaponHolder);
      // ranged weapon transform position
      rangedWeapon.transform.position = rangedWeaponHolder.transform.position;
      // ranged weapon transform rotation
      rangedWeapon.transform.rotation = rangedWeaponHolder.transform.rotation;
    }
  }
  // reset ranged weapon
  public void ResetRangedWeapon () {
    // call ranged weapon controller set pistol glow color
    rangedWeapon.SetPistolGlowColor(NetworkControl.instance.playerColor);
    // if server
    if (isServer) {
      // call ranged weapon reset
      rangedWeapon.ResetWeapon ();
    }
  }

  // pushback
  public void Pushback (GameObject newPusher, Vector3 newExternalVelocity) {
    // call Rpc pushback
    RpcPushback(newPusher, newExternalVelocity);
  }

  // aim assistance
  void AimAssistance () {
    // enemy object
    GameObject enemy = null;
    // float value equals 100
    float enemyDistance = 100.0f;
    // foreach enemy in scene
    foreach (RaycastHit box in Physics.BoxCastAll (transform.position + Vector3.up, new Vector3 (2, 0.5f, 0.05f), transform.forward, transform.rotation, 50.0f, NetworkControl.instance.layerMaskAim)) {
      // if enemy distance less than enemyDistance, enemy is not self and character is not behind wall
      if (Vector3.Distance (transform.position, box.transform.position) < enemyDistance && box.transform.gameObject != this.gameObject && !Physics.Linecast (transform.position + Vector3.up, box.transform.position + Vector3.up, NetworkControl.instance.layerMaskSolid)) {
        // enemy object
        enemy = box.transform.gameObject;
        // enemy distance
        enemyDistance = box.distance;
      }
    }
    // call AimAssistanceRotation and pass enemy object
    AimAssistanceRotation(enemy);
  }

  // aim assistance rotation
  void AimAssistanceRotation(GameObject target) {
    // if target not null
    if (target != null) {
      // rotation direction
      rotationDirection = Quaternion.LookRotation (target.transform.position - transform.position);
      // rotation direction
      rotationDirection.x = 0.0f;
      // rotation direction
      rotationDirection.z = 0.0f;
      // if rotation direction equal zero vector;
      if (rotationDirection.eulerAngles == Vector3.zero) {
        // rotation direction
        rotationDirection = transform.rotation;
      }
      // transform
      transform.rotation = rotationDirection;
    // else
    } else {
      // rotation direction
      rotationDirection = transform.rotation;
    }
  }

  // update character controller
  void UpdateCharacterController(bool reset) {
    // if reset
    if (reset) {
      // character controller center
      charControlComp.center = new Vector3 (0, 1, 0);
      // character controller height
      charControlComp.height = 1.8f;
      // else
    } else {
      // character controller center
      charControlComp.center = new Vector3 (0, 0.25f, 0);
      // character controller height
      charControlComp.height = 0.1f;
    }
  }

  // update trail renderers
  void UpdateTrailRenderers(bool activate) {
    // for loop into dash list
    for (int i = 0; i < dashEffect.Length; i++) {
      // trail renderer activate
      dashEffect [i].enabled = activate;
    }
  }

  // update player max run speed
  public void UpdatePlayerMaxRunSpeed(float addExternalSpeed) {
    // if mutators are true
    if (GameData.mutators) {
      // accelerarion speed
      accelerationSpeed = 0.4f * (GameData.CharacterMoveSpeedMutatorValue() + addExternalSpeed);
      // run speed
      runSpeed = 5.0f * (GameData.CharacterMoveSpeedMutatorValue() + addExternalSpeed);
      // else
    } else {
      // if add external speed equals zero
      if (addExternalSpeed == 0.0f) {
        // acceleration speed
        accelerationSpeed = 0.4f;
        // run speed
        runSpeed = 5.0f;
        // else
      } else {
        // acceleration speed
        accelerationSpeed = 0.4f * (1.0f + addExternalSpeed);
        // run speed
        runSpeed = 5.0f * (1.0f + addExternalSpeed);
      }
    }
  }

  // create character ragdoll
  [ClientRpc]
  public void RpcCreateRagdoll(Vector3 newExternalVelocity) {
    // cancel all invokes
    CancelInvoke ();
    // stop all coroutines
    StopAllCoroutines ();
    // if state dead return
    if (state == GameData.CharacterState.dead)
      return;
    // ragdoll gameobject
    GameObject ragdoll = NetworkObjectPooler.instance.GetRagdoll();
    // ragdoll transform position
    ragdoll.transform.position = transform.position;
    // ragdoll transform rotation
    ragdoll.transform.rotation = transform.rotation;
    // ragdoll set active
    ragdoll.SetActive(true);
    // call ragdoll controller ActivateRagdoll
    ragdoll.GetComponent<RagdollController>().ActivateRagdoll(GameData.GetRagdollColor(GameData.characterColorNumber[playerNumber]), this.bodyParts, newExternalVelocity);
    // if local player
    if (isLocalPlayer) {
      // set controller map enabled
      rewiredPlayer.controllers.maps.SetMapsEnabled(false,"Gameplay");
    }
    // call UpdateCharacterController
    UpdateCharacterController(true);
    // call UpdateTrailRenderers
    UpdateTrailRenderers(false);
    // player state
    state = GameData.CharacterState.dead;
    // call Cmd update state on server
    if (isLocalPlayer) { CmdUpdateStateOnServer(state); }
    // set character animation state
    animationState = GameData.CharacterAnimation.dead;
    // active
    active = false;
    // if local player
    if (isLocalPlayer) {
      // call VibratePlayerController
      VibratePlayerController(0.8f, 0.1f);
    }

    // if game mode online
    if (GameData.gameMode == GameData.GameMode.online) {
      // not enabled
      agentComp.enabled = false;
      // disable mesh
      mesh.enabled = false;
      // player canvas false
      playerCanvas.SetActive (false);
      // melee weapon
      meleeWeapon.SetActive (false);
      // ranged weapon
      rangedWeapon.gameObject.SetActive (false);
      // if local player
      if (isLocalPlayer) {
        // start position
        Transform respawnTransform = NetworkManager.singleton.GetStartPosition ();
        // charcontrolcomp position
        charControlComp.transform.position = respawnTransform.position;
        // charcontrolcomp rotation
        charControlComp.transform.rotation = respawnTransform.rotation;
        // invoke respawn
        Invoke ("Respawn", 1.45f);
      }
    }

    // if local player
    if (isLocalPlayer) {
      // call Update Death Count
      UpdateDeathCount ();
    }
  }

  // disable
  [ServerCallback]
  void OnDisable () {
    // if list of players contain this; remove this
    if (players.Contains (this)) {
      players.Remove (this);
    }
  }

  // on destroy
  void OnDestroy() {
    // CancelInvoke
    CancelInvoke ();
    // StopAllCoroutines
    StopAllCoroutines ();
  }
}
