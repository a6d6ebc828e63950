using UnityEngine;

/// <summary>
/// Behaviour for a pushable or destructible level object; the levelProp value picks which
/// components are fetched in Start and how each hit reacts.
/// </summary>
public class LevelProp : MonoBehaviour
{
    /// <summary>
    /// 1. Drag the prop script only into the level];
    /// 2. On the inspector, select the level prop type from the list
    /// 3. Attach the level control script on the script and change values if needed.
    /// </summary>
    public GameData.LevelProps levelProp;
    /// <summary>
    /// Played only for soccer ball weapon and bullet hits.
    /// </summary>
    public AudioClip audioClip;
    public ParticleSystem psComp;
    /// <summary>
    /// Set in Start, so any inspector value is overwritten; only bush and grayGrass end up false.
    /// </summary>
    [HideInInspector]
    public bool stopsBullets;

    // Component References
    Animator animComp;
    Rigidbody rbComp;
    Collider colliderComp;

    // Data
    Vector3 startPosition;
    Quaternion startRotation;
    int activeHash, destroyedHash;


    // Ball propHit Timer
    bool propHit;
    GameObject lastHitByCharacter;
    /// <summary>
    /// Points are closed for 0.5 seconds after each goal and reopened by AllowPointsToBeScored or
    /// ResetLevelProp.
    /// </summary>
    bool canPointsBeScored;     // Prevents multiple points from being scored at once.





    /// <summary>
    /// Each case fetches only the components its hit handlers use, so a prop missing that component
    /// throws on its first hit, not here.
    /// </summary>
    private void Start()
    {
        stopsBullets = true;
        propHit = false;
        lastHitByCharacter = null;
        canPointsBeScored = true;

        // Captured once at Start, so ResetLevelProp always returns to the scene placement, not to
        // any later spot.
        startPosition = transform.position;
        startRotation = transform.rotation;

        switch (levelProp)
        {
            // Rigidbody props ( Generic case as they all use the rb )
            case GameData.LevelProps.tubeLoose:
            case GameData.LevelProps.woodenDummy:
            case GameData.LevelProps.woodenLog:
            case GameData.LevelProps.woodenPallet:
            case GameData.LevelProps.crateSmall:
            case GameData.LevelProps.crateLarge:
            case GameData.LevelProps.bin:
            case GameData.LevelProps.bucket:
            case GameData.LevelProps.chair:
            case GameData.LevelProps.templeBox:
            case GameData.LevelProps.stopBarricade:
            case GameData.LevelProps.shoeRack:
            case GameData.LevelProps.quarryBoulder:
            case GameData.LevelProps.bone:
                rbComp = GetComponent<Rigidbody>();
                break;

            // Non-Rigibody props ( Odd One Offs )
            case GameData.LevelProps.bush:  // Has an animator but doesn't stop bullets
                stopsBullets = false;   // Doesn't stop bullets
                animComp = GetComponent<Animator>();
                activeHash = Animator.StringToHash("Active");
                break;
            case GameData.LevelProps.grayGrass:  // Has an animator and collider but doesn't stop bullets
                stopsBullets = false;   // Doesn't stop bullets
                animComp = GetComponent<Animator>();
                colliderComp = GetComponent<Collider>();
                activeHash = Animator.StringToHash("Active");
                destroyedHash = Animator.StringToHash("Destroyed");
                break;
            case GameData.LevelProps.soccerBall:  // Has a Rigidbody and needs to count point sccored on the ball.
                rbComp = GetComponent<Rigidbody>();

                // The ball is registered with LevelControl only in the soccer minigame; in other
                // modes it acts as a plain physics prop.
                if (GameData.gameMode == GameData.GameMode.minigames && GameData.multiplayerMatchType == GameData.MatchType.soccer)
                    LevelControl.instance.AddImportantObjectToList(transform);
                break;

            default:
                break;
        }
    }




    /// <summary>
    /// Character hits on rigidbody props replace the velocity, while the ball adds to it, so
    /// repeated kicks build up speed.
    /// </summary>
    public void HitByCharacterAction(Vector3 _velocity, GameObject _character)
    {
        switch (levelProp)
        {
            // Rigidbody props ( Generic case as they all use the rb )
            case GameData.LevelProps.tubeLoose:
            case GameData.LevelProps.woodenDummy:
            case GameData.LevelProps.woodenLog:
            case GameData.LevelProps.woodenPallet:
            case GameData.LevelProps.crateSmall:
            case GameData.LevelProps.crateLarge:
            case GameData.LevelProps.bin:
            case GameData.LevelProps.bucket:
            case GameData.LevelProps.chair:
            case GameData.LevelProps.templeBox:
            case GameData.LevelProps.stopBarricade:
            case GameData.LevelProps.shoeRack:
            case GameData.LevelProps.quarryBoulder:
            case GameData.LevelProps.bone:
                rbComp.velocity = _velocity;
                break;

            // Non-Rigibody props ( Odd One Offs )
            case GameData.LevelProps.bush:
                animComp.SetTrigger(activeHash);
                break;
            case GameData.LevelProps.grayGrass:
                // Destroyed grass has its collider off, which also stops the sway animation from
                // replaying.
                if (colliderComp.enabled)
                {
                    animComp.SetTrigger(activeHash);
                }
                break;
            case GameData.LevelProps.soccerBall:
                rbComp.velocity += _velocity;
                lastHitByCharacter = _character;
                break;

            default:
                break;
        }
    }






    /// <summary>
    /// Weapon hits destroy grayGrass once, since the collider check gates it until ResetLevelProp
    /// or ResetGrayGrass turns it back on.
    /// </summary>
    public void HitByWeaponAction(Vector3 _velocity, GameObject _character)
    {
        switch (levelProp)
        {
            // Rigidbody props ( Generic case as they all use the rb )
            case GameData.LevelProps.tubeLoose:
            case GameData.LevelProps.woodenDummy:
            case GameData.LevelProps.woodenLog:
            case GameData.LevelProps.woodenPallet:
            case GameData.LevelProps.crateSmall:
            case GameData.LevelProps.crateLarge:
            case GameData.LevelProps.bin:
            case GameData.LevelProps.bucket:
            case GameData.LevelProps.chair:
            case GameData.LevelProps.templeBox:
            case GameData.LevelProps.stopBarricade:
            case GameData.LevelProps.shoeRack:
            case GameData.LevelProps.quarryBoulder:
            case GameData.LevelProps.bone:
                rbComp.velocity = _velocity;
                break;

            // Non-Rigibody props ( Odd One Offs )
            case GameData.LevelProps.bush:
                animComp.SetTrigger(activeHash);
                break;
            case GameData.LevelProps.grayGrass:
                if (colliderComp.enabled)
                {
                    colliderComp.enabled = false;
                    animComp.SetTrigger(destroyedHash);
                    psComp.Play();
                }
                break;
            case GameData.LevelProps.soccerBall:
                if (!propHit)
                {
                    propHit = true;
                    lastHitByCharacter = _character;
                    // A 1.25 scale plus lift: a (4, 0, 0) hit on a still ball gives (5, 5, 0).
                    rbComp.velocity += (_velocity * 1.25f) + new Vector3(0f, 5f, 0f);
                    // Without this reset the ball would ignore every hit after its first one.
                    Invoke("ResetPropHit", 0.2f);
                    PlayAudioClip();
                }
                break;

            default:
                break;
        }
    }







    /// <summary>
    /// Same as weapon hits except the ball gets twice the upward lift, 10 instead of 5.
    /// </summary>
    public void HitByBulletAction(Vector3 _velocity, GameObject _character)
    {
        switch (levelProp)
        {
            // Rigidbody props ( Generic case as they all use the rb )
            case GameData.LevelProps.tubeLoose:
            case GameData.LevelProps.woodenDummy:
            case GameData.LevelProps.woodenLog:
            case GameData.LevelProps.woodenPallet:
            case GameData.LevelProps.crateSmall:
            case GameData.LevelProps.crateLarge:
            case GameData.LevelProps.bin:
            case GameData.LevelProps.bucket:
            case GameData.LevelProps.chair:
            case GameData.LevelProps.templeBox:
            case GameData.LevelProps.stopBarricade:
            case GameData.LevelProps.shoeRack:
            case GameData.LevelProps.quarryBoulder:
            case GameData.LevelProps.bone:
                rbComp.velocity = _velocity;
                break;

            // Non-Rigibody props ( Odd One Offs )
            case GameData.LevelProps.bush:
                animComp.SetTrigger(activeHash);
                break;
            case GameData.LevelProps.grayGrass:
                if (colliderComp.enabled)
                {
                    colliderComp.enabled = false;
                    animComp.SetTrigger(destroyedHash);
                    psComp.Play();
                }
                break;
            case GameData.LevelProps.soccerBall:
                if (!propHit)
                {
                    propHit = true;
                    lastHitByCharacter = _character;
                    rbComp.velocity += (_velocity * 1.25f) + new Vector3(0f, 10f, 0f);
                    Invoke("ResetPropHit", 0.2f);
                    PlayAudioClip();
                }
                break;

            default:
                break;
        }
    }





    /// <summary>
    /// Cancels first so a second pending call cannot clear the flag early after a new hit.
    /// </summary>
    void ResetPropHit()
    {
        CancelInvoke("ResetPropHit");
        propHit = false;
    }






    void AllowPointsToBeScored()
    {
        CancelInvoke("AllowPointsToBeScored");
        canPointsBeScored = true;
    }









    /// <summary>
    /// CancelInvoke clears both pending timers before the flags are restored, so a late call cannot
    /// change them after the reset.
    /// </summary>
    public void ResetLevelProp()
    {
        CancelInvoke();

        // Reset position
        transform.position = startPosition;
        transform.rotation = startRotation;

        // Reset soccer ball propHit script 
        propHit = false;
        lastHitByCharacter = null;
        canPointsBeScored = true;

        switch (levelProp)
        {
            // Rigidbody props ( Generic case as they all use the rb )
            case GameData.LevelProps.tubeLoose:
            case GameData.LevelProps.woodenDummy:
            case GameData.LevelProps.woodenLog:
            case GameData.LevelProps.woodenPallet:
            case GameData.LevelProps.crateSmall:
            case GameData.LevelProps.crateLarge:
            case GameData.LevelProps.bin:
            case GameData.LevelProps.bucket:
            case GameData.LevelProps.chair:
            // The ball is listed here, unlike in the hit handlers, so it is also stopped on reset.
            case GameData.LevelProps.soccerBall:
            case GameData.LevelProps.templeBox:
            case GameData.LevelProps.stopBarricade:
            case GameData.LevelProps.shoeRack:
            case GameData.LevelProps.quarryBoulder:
            case GameData.LevelProps.bone:
                // Reset rb velocity
                rbComp.velocity = Vector3.zero;
                rbComp.angularVelocity = Vector3.zero;
                break;

            // Non-Rigibody props ( Odd One Offs )
            case GameData.LevelProps.grayGrass:
                colliderComp.enabled = true;
                psComp.Stop();
                break;

            default:
                break;
        }
    }







    /// <summary>
    /// Expects lastHitByCharacter to be set; if the ball enters a goal before any character or
    /// bullet hit, no point is scored.
    /// </summary>
    public void SoccerBallScorePoint(int teamThatScoredPoint)
    {
        if (canPointsBeScored && lastHitByCharacter != null)
        {
            // The scorer is looked up by tag, so a player needs PlayerController and a bot needs
            // BotController.
            if (lastHitByCharacter.CompareTag("Player"))
            {
                // Player scored one for his team
                ScoreController.instance.UpdateMinigamesScore(lastHitByCharacter.GetComponent<PlayerController>().playerNumber, 1, teamThatScoredPoint, lastHitByCharacter.transform);  // I know team1 here is teamID 0, but ticket says team1 and team2 so just order it that way
            }
            else if (lastHitByCharacter.CompareTag("Bot"))
            {
                // Bot scored one for his team
                ScoreController.instance.UpdateMinigamesScore(lastHitByCharacter.GetComponent<BotController>().botNumber, 1, teamThatScoredPoint, lastHitByCharacter.transform);  // I know team1 here is teamID 0, but ticket says team1 and team2 so just order it that way
            }
            else
            {
                Debug.LogError("This code should not be reached");
            }

            // Disallow the point for a little while cause otherwise 1 body scores like 4 points.
            canPointsBeScored = false;
            // Points stay blocked for 0.5 seconds, so a ball lingering in the goal counts once.
            Invoke("AllowPointsToBeScored", 0.5f);
        }
    }





    /// <summary>
    /// Does nothing for props that are not the soccer ball; angular velocity is left as it is.
    /// </summary>
    public void ResetSoccerBall(Transform newLoc)
    {
        if (levelProp == GameData.LevelProps.soccerBall)
        {
            rbComp.velocity = Vector3.zero; // Reset velocity

            transform.position = newLoc.position;   // Reset position
            transform.rotation = newLoc.rotation;   // Reset rotation

            propHit = false;
            lastHitByCharacter = null;
        }
    }






    public void ResetGrayGrass()
    {
        colliderComp.enabled = true;
    }






    /// <summary>
    /// Pulls a pooled sound object rather than using a local AudioSource.
    /// </summary>
    void PlayAudioClip()
    {
        GameObject soundEffectObj = ObjectPooler.instance.GetSoundEffectControl();
        soundEffectObj.SetActive(true);
        soundEffectObj.GetComponent<SoundEffectController>().SoundEffectInitSetup(audioClip);
    }






    /// <summary>
    /// Invoke callbacks are dropped when the object is disabled or destroyed, so the flags stay as
    /// they were.
    /// </summary>
    private void OnDisable()
    {
        CancelInvoke();
    }
    private void OnDestroy()
    {
        CancelInvoke();
    }
}
