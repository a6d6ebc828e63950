/*
 * Drives a melee weapon through being held, swung, used to block, thrown, stuck or lying loose,
 * and resolves whatever its trigger collider touches. Pickup runs the one-time setup that caches
 * the Animator, Rigidbody and AudioSource, so it must happen before a throw or a drop. The holder
 * sets isAttacking, isDefending and isThrown through the Activate and Deactivate methods.
 * OnTriggerEnter reads those flags, and those of any other weapon it meets, to choose between
 * clashes, kills, trap and prop hits, and landing. Visual effects go to whichever level singleton
 * exists, LevelControl or LevelEditorControl. A throw or a landing schedules deactivation after 10
 * seconds unless the weapon is picked up, while DropWeapon deactivates it at once.
 */
using UnityEngine;

public class MeleeWeaponController : MonoBehaviour {

	public GameData.MeleeWeaponType weaponType;
	public Renderer bladeMesh;
	public TrailRenderer trComp;
	public Collider triggerCollider;
	public Collider normalCollider;
	public AudioClip weaponHitSound;
	public AudioClip weaponKillSound;
	public AudioClip weaponThrowSound;
	/// <summary>
	/// The character currently carrying the weapon. It is cleared to null by a drop or at the end
	/// of a throw, and it is used to skip hits on that character and on its other weapons.
	/// </summary>
	public GameObject weaponHolder;
	/// <summary>
	/// True while a swing is active; set and cleared by ActivateAttackMode and
	/// DeactivateAttackMode, which also toggle the trail and the trigger collider.
	/// </summary>
	[HideInInspector]
	public bool isAttacking;
	/// <summary>
	/// Blocking flag; it only changes how clashes with other melee weapons are resolved.
	/// </summary>
	[HideInInspector]
	public bool isDefending;
	/// <summary>
	/// True for the flight of a throw, from ActivateWeaponThrow until DeactivateWeaponThrow or
	/// Pickup.
	/// </summary>
	[HideInInspector]
	public bool isThrown;
	/// <summary>
	/// Lets a character that has no melee weapon take this one on trigger contact. It becomes true
	/// after a drop or the end of a throw, and false once the weapon is picked up.
	/// </summary>
	[HideInInspector]
	public bool canBePickedUp;

	/// <summary>
	/// These three are filled in by WeaponInitSetup during the first Pickup, so any method that
	/// uses them needs a Pickup first.
	/// </summary>
	Animator animComp;
	Rigidbody rbComp;
	AudioSource audioComp;

	/// <summary>
	/// Guards WeaponInitSetup so its setup runs only once per instance.
	/// </summary>
	bool weaponInit = true;

    /// <summary>
    /// Base screen shake for kills; clashes use half the time and a half or a third of the
    /// strength. Both values stay zero until WeaponInitSetup sets them.
    /// </summary>
    float screenShakeTime;
    float screenShakeStrength;
	/// <summary>
	/// Hashed Animator parameter that toggles the spin animation during a throw.
	/// </summary>
	int spinHash;


	/// <summary>
	/// Resolves a trigger contact in priority order: pickup, props, traps, objectives, other melee
	/// weapons, characters, and finally stopping a thrown weapon on whatever else it hit. Many
	/// branches return early, so an earlier match can keep the later checks from running.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		
		// && binds tighter than ||, so this leaves when the component is inactive, or when the
		// weapon has no holder and is not pickable. A held weapon or a pickable one goes on.
		if (!weaponHolder && !canBePickedUp || !isActiveAndEnabled) {
			return;
		}

		// Ignores the holder itself and any melee or ranged weapon held by the same holder. With a
		// null holder this also matches another weapon whose holder is null, so two loose weapons
		// ignore each other.
		if (other.gameObject == weaponHolder || (other.CompareTag ("MeleeWeapon") && other.GetComponent<MeleeWeaponController> ().weaponHolder == weaponHolder) || (other.CompareTag ("RangedWeapon") && other.GetComponent<RangedWeaponController>().weaponHolder == weaponHolder)) {
			return;
		}

		// The weapon is taken only if the touching character has no melee weapon; otherwise
		// execution falls through to the checks below.
		if (canBePickedUp) {

			// Pickup the melee weapon if you meet are eligible for pickup conditions
			if (other.CompareTag ("Player")) {

				if (other.GetComponent<PlayerController> ().meleeWeapon == null) {
					// The handler returns right after assignment, so the contact that picks the
					// weapon up triggers nothing else.
					other.GetComponent<PlayerController> ().AssignMeleeWeapon (this.gameObject);
					return;
				}

			} else if (other.CompareTag ("Bot")) {

				if (other.GetComponent<BotController> ().meleeWeapon == null) {
					other.GetComponent<BotController> ().AssignMeleeWeapon (this.gameObject);
					return;
				}
			}
		}

        // Destroy breakable props with the melee weapon but not bounce back from them
        if (other.CompareTag ("LevelProp")) {
            // Only a swinging weapon hits props, pushing along the holder's facing with magnitude
            // 20. There is no return here, so the later checks still run for this contact.
            if (isAttacking) {
                other.GetComponent<LevelProp>().HitByWeaponAction(weaponHolder.transform.forward * 20, weaponHolder);
            }
        }

        // Activates the trap if the melee weapon collides it while attacking
        if (other.CompareTag ("LevelTrap")) {
			if (isAttacking) {
                other.GetComponent<LevelTrap>().HitByWeaponAction();
			} else if (isThrown) {
					// A thrown weapon that enters an active teleporter is moved by it, and the
					// handler ends, so the landing logic below does not stop the weapon there.
					if (other.GetComponent<LevelTrap> ().levelTrap == GameData.LevelTraps.teleporter) {
						if (other.GetComponent<LevelTrap>().active) {
						other.GetComponent<LevelTrap>().TeleportObject(this.gameObject, transform.position);
						return;
					}
				}
			}
		}

		// Activates and destroys the objective if the target is attacked with the melee weapon
		if (other.CompareTag ("LevelObjective")) {

			// Both swings and throws hit target objectives, which receive the holder.
			if (isAttacking || isThrown) {
				if (other.GetComponent<LevelObjective> ().levelObjective == GameData.LevelObjectives.target) {
					other.GetComponent<LevelObjective> ().LevelObjectiveHit(weaponHolder);
				}
			}
		}

		// Sword collisions with other melee weapons
		if (other.CompareTag ("MeleeWeapon")) {

			// A clash needs both weapons to have a holder; if either holder is null, the handler
			// ends.
			if (weaponHolder == null) {
				return;
			}

            MeleeWeaponController otherMeleeWeapon = other.GetComponent<MeleeWeaponController>();
            if (otherMeleeWeapon.weaponHolder == null) {
				return;
			}

			// Two thrown weapons meet: each one drops where it is, at its own holder's height.
			if (isThrown && otherMeleeWeapon.isThrown) {

				// Assigning the clip and calling Play restarts the shared AudioSource, so this
				// replaces any sound the weapon was playing.
				audioComp.clip = weaponHitSound;
				audioComp.Play ();

                if (LevelControl.instance) {
                    LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else if (LevelEditorControl.instance) {
                    LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else {
                    Debug.LogError("This code should not be reached");
                }

                // This holder's height is read as an argument before DeactivateWeaponThrow clears
                // weaponHolder. The other weapon's holder is still set, because only this weapon's
                // field has been cleared.
                DeactivateWeaponThrow (null, weaponHolder.transform.position.y);
				otherMeleeWeapon.DeactivateWeaponThrow (null, otherMeleeWeapon.weaponHolder.transform.position.y);

				return;

			} else if (isThrown && (otherMeleeWeapon.isAttacking || otherMeleeWeapon.isDefending)) {

				// A thrown weapon parried by a swinging or blocking weapon falls at the parrying
				// holder's height, and the parrying weapon keeps its mode.
				audioComp.clip = weaponHitSound;
				audioComp.Play ();

                if (LevelControl.instance) {
                    LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else if (LevelEditorControl.instance) {
                    LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else {
                    Debug.LogError("This code should not be reached");
                }

                DeactivateWeaponThrow (null, otherMeleeWeapon.weaponHolder.transform.position.y);

				return;

			} else if (otherMeleeWeapon.isThrown && (isAttacking || isDefending)) {

				// The mirror case: the other weapon was thrown and this one parries it, so the
				// other weapon falls at this holder's height.
				audioComp.clip = weaponHitSound;
				audioComp.Play ();

                if (LevelControl.instance) {
                    LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else if (LevelEditorControl.instance) {
                    LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                } else {
                    Debug.LogError("This code should not be reached");
                }

                otherMeleeWeapon.DeactivateWeaponThrow (null, weaponHolder.transform.position.y);

				return;

			} else if (isAttacking) {

				// Two swings collide: both attacks end, and each holder is pushed straight away
				// from the other at speed 14. If the other weapon is neither attacking nor
				// defending, this branch does nothing.
				if (otherMeleeWeapon.isAttacking) {

					DeactivateAttackMode ();
					otherMeleeWeapon.DeactivateAttackMode ();

					// Example: this holder at (0,0,0) and the other at (2,0,0) give (-2,0,0),
					// which is normalized to (-1,0,0) and scaled to (-14,0,0).
					Vector3 velocity = weaponHolder.transform.position - otherMeleeWeapon.weaponHolder.transform.position;
					velocity = velocity.normalized * 14.0f;

					// Weapon holder pushback
					if (weaponHolder.CompareTag ("Player")) {
						weaponHolder.GetComponent<PlayerController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					} else if (weaponHolder.CompareTag ("Bot")) {
						weaponHolder.GetComponent<BotController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					} else {
						weaponHolder.GetComponent<EnemyController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					}

					Vector3 velocityFinal2 = otherMeleeWeapon.weaponHolder.transform.position - weaponHolder.transform.position;
					velocityFinal2 = velocityFinal2.normalized * 14.0f;

					// For the other holder, the enemy case requires the Enemy tag, so a holder
					// with any other tag gets no push.
					if (otherMeleeWeapon.weaponHolder.CompareTag ("Player")) {
						otherMeleeWeapon.weaponHolder.GetComponent<PlayerController> ().Pushback (weaponHolder, velocityFinal2);
					} else if (otherMeleeWeapon.weaponHolder.CompareTag ("Bot")) {
						otherMeleeWeapon.weaponHolder.GetComponent<BotController> ().Pushback (weaponHolder, velocityFinal2);
					} else if (otherMeleeWeapon.weaponHolder.CompareTag("Enemy")) {
						otherMeleeWeapon.weaponHolder.GetComponent<EnemyController> ().Pushback (weaponHolder, velocityFinal2);
					}

					audioComp.clip = weaponHitSound;
					audioComp.Play ();

                    if (LevelControl.instance) {
                        LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                        LevelControl.instance.HitEffect ();
                        LevelControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), false);
                    } else if (LevelEditorControl.instance) {
                        LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                        LevelEditorControl.instance.HitEffect ();
                        LevelEditorControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), false);
                    } else {
                        Debug.LogError("This code should not be reached");
                    }

					// Clash shake uses half of the kill values: 0.0225 seconds and about 0.24
					// strength.
					CameraController.instance.ActivateScreenShake (screenShakeTime / 2, screenShakeStrength / 2);

					if (weaponHolder.CompareTag("Player")) {
						weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
					}

					if (otherMeleeWeapon.weaponHolder.CompareTag ("Player")) {
						otherMeleeWeapon.weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
					}

					return;

				} else if (otherMeleeWeapon.isDefending) {

					// A swing that meets a block cancels both modes, but only the attacker is
					// pushed back, at the lower speed of 11.
					DeactivateAttackMode ();
					otherMeleeWeapon.DeactivateDefendMode ();

					// Weapon holder pushback
					Vector3 velocity = weaponHolder.transform.position - otherMeleeWeapon.weaponHolder.transform.position;
					velocity = velocity.normalized * 11.0f;

					if (weaponHolder.CompareTag ("Player")) {
						weaponHolder.GetComponent<PlayerController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					} else if (weaponHolder.CompareTag ("Bot")) {
						weaponHolder.GetComponent<BotController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					} else {
						weaponHolder.GetComponent<EnemyController> ().Pushback (otherMeleeWeapon.weaponHolder, velocity);
					}

					audioComp.clip = weaponHitSound;
					audioComp.Play ();

                    if (LevelControl.instance) {
                        LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                        LevelControl.instance.HitEffect ();
                        // The true flag marks a blocked hit; swing-on-swing clashes pass false.
                        LevelControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), true);
                    } else if (LevelEditorControl.instance) {
                        LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                        LevelEditorControl.instance.HitEffect ();
                        LevelEditorControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), true);
                    } else {
                        Debug.LogError("This code should not be reached");
                    }

                    CameraController.instance.ActivateScreenShake (screenShakeTime / 2, screenShakeStrength / 2);

					if (weaponHolder.CompareTag("Player")) {
						weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
					}

					if (otherMeleeWeapon.weaponHolder.CompareTag ("Player")) {
						otherMeleeWeapon.weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
					}

					return;
				}

			} else if (isDefending && otherMeleeWeapon.isAttacking) {
				// Mirror of the blocked swing: this weapon defends, so the other weapon's holder
				// is pushed away from this holder.
				DeactivateDefendMode ();
				otherMeleeWeapon.DeactivateAttackMode ();

				// Weapon holder pushback
				Vector3 velocity = otherMeleeWeapon.weaponHolder.transform.position - weaponHolder.transform.position;
				velocity = velocity.normalized * 11.0f;

				if (otherMeleeWeapon.weaponHolder.CompareTag ("Player")) {
					otherMeleeWeapon.weaponHolder.GetComponent<PlayerController> ().Pushback (weaponHolder, velocity);
				} else if (otherMeleeWeapon.weaponHolder.CompareTag ("Bot")) {
					otherMeleeWeapon.weaponHolder.GetComponent<BotController> ().Pushback (weaponHolder, velocity);
				} else {
					otherMeleeWeapon.weaponHolder.GetComponent<EnemyController> ().Pushback (weaponHolder, velocity);
				}

				audioComp.clip = weaponHitSound;
				audioComp.Play ();

                if (LevelControl.instance) {
                    LevelControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                    LevelControl.instance.HitEffect ();
                    LevelControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), true);
                } else if (LevelEditorControl.instance) {
                    LevelEditorControl.instance.CreateSparkParticles (other.ClosestPointOnBounds(transform.position));
                    LevelEditorControl.instance.HitEffect ();
                    LevelEditorControl.instance.SwordHitAreaEffect (other.ClosestPointOnBounds(transform.position), true);
                } else {
                    Debug.LogError("This code should not be reached");
                }

                // Shake strength here is a third instead of a half, about 0.158.
                CameraController.instance.ActivateScreenShake (screenShakeTime / 2, screenShakeStrength / 3);

				if (weaponHolder.CompareTag("Player")) {
					weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
				}

				if (otherMeleeWeapon.weaponHolder.CompareTag ("Player")) {
					otherMeleeWeapon.weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.4f, 0.1f);
				}

				return;
			}
		}


		// Collisions with Player
		if (other.CompareTag ("Player")) {

			// Only a swing or a throw harms a player, and never the weapon's own holder.
			if (isAttacking || isThrown) {

				if (weaponHolder && weaponHolder != other.gameObject) {
					

                    // Dead or invulnerable players cause an early return, so a thrown weapon keeps
                    // flying through them.
                    if (other.GetComponent<PlayerController> ().state == GameData.CharacterState.dead || other.GetComponent<PlayerController>().invulnerable) {
						return;
					}

                    // -4 remains the attacking team when the holder is neither Player nor Bot.
                    int attackTeam = -4; // Attack Data

					int attackedTeam = other.GetComponent<PlayerController> ().teamNumber;
					int attackedPlayer = other.GetComponent<PlayerController> ().playerNumber; // Attacked Data

                    if (weaponHolder.CompareTag("Player")) {
                        attackTeam = weaponHolder.GetComponent<PlayerController>().teamNumber;
                    } else if (weaponHolder.CompareTag("Bot")) {
						attackTeam = weaponHolder.GetComponent<BotController> ().teamNumber;
                    }
                    
					// In the level editor every hit kills; in a game level, LevelControl decides
					// from the two teams.
					if ((LevelControl.instance && LevelControl.instance.KillAllowed(attackTeam, attackedTeam)) || LevelEditorControl.instance) {
						Vector3 killVelocity = other.transform.position - transform.position;
						killVelocity = killVelocity.normalized * 5f;

						// Death code: 10 for a throw. For a swing it depends on how far the weapon
						// is above the victim's origin: over 1.7 gives 20, under 1.0 gives 0, and
						// 1.0 to 1.7 gives 1. Example: a weapon at y 2.2 with the victim at y 0.3
						// is 1.9 above, so the code is 20.
						int killDeathCode = 0;

						if (isThrown) {
							killDeathCode = 10;
						} else {
							if ((transform.position.y - other.transform.position.y) > 1.7f) {  
								killDeathCode = 20;
							} else if ((transform.position.y - other.transform.position.y) < 1.0f) {
								killDeathCode = 0;
							} else {
								killDeathCode = 1;
							}
						}

						other.GetComponent<PlayerController>().CreateRagdoll (killVelocity, killDeathCode);

						audioComp.clip = weaponKillSound;
						audioComp.Play ();

						if (LevelControl.instance) {
							LevelControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, true, false, attackedPlayer, attackedTeam);
						} else if (LevelEditorControl.instance) {
							LevelEditorControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, true, false, attackedPlayer, attackedTeam);
						} else {
							Debug.LogError ("This code should not be reached");
						}

						if (weaponHolder.CompareTag ("Player")) {
							weaponHolder.GetComponent<PlayerController> ().VibratePlayerController(0.5f, 0.1f);
						}

						// The kill count changes only in a game level, and only when LevelControl
						// allows scoring for these teams.
						if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed (attackTeam, attackedTeam)) {
							if (weaponHolder.CompareTag ("Player")) {
								weaponHolder.GetComponent<PlayerController> ().UpdateKillCount (1, attackedTeam);
							} else if (weaponHolder.CompareTag ("Bot")) {
								weaponHolder.GetComponent<BotController> ().UpdateKillCount (1, attackedTeam);
							}
						}

						if (LevelControl.instance) {
							LevelControl.instance.ActivateDeathEffectScreen (other.transform.position, attackedPlayer, weaponHolder, other.gameObject);
						}

						CameraController.instance.ActivateScreenShake (screenShakeTime, screenShakeStrength);
					}

					// A thrown weapon drops at the victim's height whether or not the kill was
					// allowed, while a swinging weapon keeps its attack mode.
					if (isThrown) {
						DeactivateWeaponThrow (null, other.transform.position.y);
					}

					return;

				}
			}
		}


		// Collisions with Bot
		if (other.CompareTag ("Bot")) {
			// Same flow as for players, except the bot's ragdoll also receives the killer and the
			// controller vibration lasts a little longer.
			if (isAttacking || isThrown) {

				if (weaponHolder && weaponHolder != other.gameObject) {
					
                    if (other.GetComponent<BotController> ().state == GameData.CharacterState.dead || other.GetComponent<BotController>().invulnerable) {
						return;
					}

					int attackTeam = -4;
					// Attack Data

					int attackedTeam = other.GetComponent<BotController> ().teamNumber;
					int attackedBot = other.GetComponent<BotController> ().botNumber;
					// Attacked data

					if (weaponHolder.CompareTag ("Player")) {
						attackTeam = weaponHolder.GetComponent<PlayerController> ().teamNumber;
					} else if (weaponHolder.CompareTag ("Bot")) {
						attackTeam = weaponHolder.GetComponent<BotController> ().teamNumber;
					}
					

					if ((LevelControl.instance && LevelControl.instance.KillAllowed (attackTeam, attackedTeam)) || LevelEditorControl.instance) {
						Vector3 killVelocity = other.transform.position - transform.position;
						killVelocity = killVelocity.normalized * 5f;


						int killDeathCode = 0;

						if (isThrown) {
							killDeathCode = 10;
						} else {
							if ((transform.position.y - other.transform.position.y) > 1.7f) {  
								killDeathCode = 20;
							} else if ((transform.position.y - other.transform.position.y) < 1.0f) {
								killDeathCode = 0;
							} else {
								killDeathCode = 1;
							}
						}

						other.GetComponent<BotController>().CreateRagdoll (killVelocity, killDeathCode, weaponHolder);

						audioComp.clip = weaponKillSound;
						audioComp.Play ();

						if (LevelControl.instance) {
							LevelControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, false, false, attackedBot, attackedTeam);
						} else if (LevelEditorControl.instance) {
							LevelEditorControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, false, false, attackedBot, attackedTeam);
						} else {
							Debug.LogError ("This code should not be reached");
						}

						if (weaponHolder.CompareTag("Player")) {
							weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.5f, 0.15f);
						}

						if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed (attackTeam, attackedTeam)) {
							if (weaponHolder.CompareTag ("Player")) {
								weaponHolder.GetComponent<PlayerController> ().UpdateKillCount (1, attackedTeam);
							} else if (weaponHolder.CompareTag ("Bot")) {
								weaponHolder.GetComponent<BotController> ().UpdateKillCount (1, attackedTeam);
							}
						}

                        if (LevelControl.instance) {
							LevelControl.instance.ActivateDeathEffectScreen (other.transform.position, attackedBot, weaponHolder, other.gameObject);
						}

						CameraController.instance.ActivateScreenShake (screenShakeTime, screenShakeStrength);
					}

					if (isThrown) {
						DeactivateWeaponThrow (null, other.transform.position.y);
					}

					return;

				}
			}
		}


		// Collisions with Enemy
		if (other.CompareTag ("Enemy")) {
			// Enemies have no team or number here, so both values stay -4 and KillAllowed is asked
			// with -4 as the attacked team. There is no invulnerability check for enemies.
			if (isAttacking || isThrown) {

				if (weaponHolder && weaponHolder != other.gameObject) {
					
                    if (other.GetComponent<EnemyController> ().state == GameData.CharacterState.dead) {
						return;
					}

					int attackTeam = -4;
					// Attack Data

					int attackedTeam = -4;
					int attackedEnemy = -4;
					// Attacked data

					if (weaponHolder.CompareTag ("Player")) {
						attackTeam = weaponHolder.GetComponent<PlayerController> ().teamNumber;
					}
					else if (weaponHolder.CompareTag ("Bot")) {
						attackTeam = weaponHolder.GetComponent<BotController> ().teamNumber;
					}

					if ((LevelControl.instance && LevelControl.instance.KillAllowed (attackTeam, attackedTeam)) || LevelEditorControl.instance) {
						Vector3 killVelocity = other.transform.position - transform.position;
						killVelocity = killVelocity.normalized * 5f;

						// EnemyHit receives the knockback direction and the holder, and the checks
						// below run after it returns.
						other.GetComponent<EnemyController>().EnemyHit (killVelocity, weaponHolder);

						// Sound plays only if this component is still active and enabled after
						// EnemyHit.
						if (isActiveAndEnabled) {
							audioComp.clip = weaponKillSound;
							audioComp.Play ();
						}

						// weaponHolder is checked again after EnemyHit, before the holder is used.
						if (weaponHolder != null) {

							// Creates the blood particles if the enemy is human, ue no blood particles if it is a robot
							if (other.GetComponent<EnemyController> ().isMachine == false) {

								if (LevelControl.instance) {
									LevelControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, false, true, attackedEnemy, attackedTeam);
								} else if (LevelEditorControl.instance) {
									LevelEditorControl.instance.CreateBloodParticles (other.transform.position + Vector3.up, weaponHolder.transform.rotation, false, true, attackedEnemy, attackedTeam);
								} else {
									Debug.LogError ("This code should not be reached");
								}
							}

							if (weaponHolder.CompareTag("Player")) {
								weaponHolder.GetComponent<PlayerController> ().VibratePlayerController (0.5f, 0.15f);
							}

							if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed (attackTeam, attackedTeam)) {
								if (weaponHolder.CompareTag ("Player")) {
									weaponHolder.GetComponent<PlayerController> ().UpdateKillCount (1, attackedTeam);
								} else if (weaponHolder.CompareTag ("Bot")) {
									weaponHolder.GetComponent<BotController> ().UpdateKillCount (1, attackedTeam);
								}
							}

                            if (LevelControl.instance) {
								LevelControl.instance.ActivateDeathEffectScreen (other.transform.position, attackedEnemy, weaponHolder, other.gameObject);
							}

						}

						CameraController.instance.ActivateScreenShake (screenShakeTime, screenShakeStrength);
					}

					if (isThrown) {
						DeactivateWeaponThrow (null, other.transform.position.y);
					}

					return;
				}
			}
		}


		// Deactivate the weapon on collision if weapon is thrown
		if (isThrown) {

			if (other.CompareTag ("Player") || other.CompareTag ("Bot") || other.CompareTag ("Ragdoll") || other.CompareTag ("BodyPart") ||
				other.CompareTag ("RangedWeapon") || other.CompareTag ("MeleeWeapon") || other.CompareTag ("Bullet") || other.CompareTag ("WeaponPickup") ||
				other.CompareTag("SingleplayerLevelGoal") ) {
				return;
			}

			// Any object not covered by the cases below stops the weapon by default.
			bool doesNotStopWeapon = false;

            if (other.CompareTag ("LevelTrap")) {

				GameData.LevelTraps currentTrap = other.GetComponent<LevelTrap> ().levelTrap;

				// Only these trap kinds stop a thrown weapon; every other trap lets it pass.
				switch (currentTrap) {
				case GameData.LevelTraps.explosiveBarrel:
				case GameData.LevelTraps.train:
				case GameData.LevelTraps.wreckingBall:
				case GameData.LevelTraps.truck:
				case GameData.LevelTraps.lowBarrelSpikes:
				case GameData.LevelTraps.highBarrelSpikes:
				case GameData.LevelTraps.rockCrusher:
				case GameData.LevelTraps.bulletTrap:
					doesNotStopWeapon = false;
					break;

				default:
					doesNotStopWeapon = true;
					break;
				}

			} else if (other.CompareTag ("LevelProp")) {
                // A prop stops the weapon exactly when it stops bullets. Gray grass is also hit
                // with zero force, whether or not the weapon stops.
                doesNotStopWeapon = !other.GetComponent<LevelProp>().stopsBullets;

                if (other.GetComponent<LevelProp>().levelProp == GameData.LevelProps.grayGrass) {
                    other.GetComponent<LevelProp>().HitByWeaponAction(Vector3.zero, weaponHolder);
                }

            } else if (other.CompareTag ("LevelObjective")) {
				// An objective stops the weapon only if it is solid.
				doesNotStopWeapon = !other.GetComponent<LevelObjective> ().isSolid;
			}

			if (doesNotStopWeapon) {
				return;
			}

			// An Invulnerable surface makes the weapon fall unparented at its holder's height.
			// Anything else parents the weapon to the hit object at its current world pose, and
			// the height argument of 0 is then unused.
			if (other.CompareTag ("Invulnerable")) {
				DeactivateWeaponThrow (null, weaponHolder.transform.position.y);
			} else {
				DeactivateWeaponThrow (other.transform, 0);
			}
			
			return;
		}
	}


	/// <summary>
	/// Enables the trail and the trigger collider so the swing can register hits.
	/// </summary>
	public void ActivateAttackMode () {
		isAttacking = true;
		trComp.enabled = true;
		triggerCollider.enabled = true;
	}

	public void DeactivateAttackMode () {
		isAttacking = false;
		trComp.enabled = false;
		triggerCollider.enabled = false;
	}

	/// <summary>
	/// Defending only sets the flag; no collider changes.
	/// </summary>
	public void ActivateDefendMode () {
		isDefending = true;
	}

	public void DeactivateDefendMode () {
		isDefending = false;
	}

	/// <summary>
	/// Detaches the weapon and sends it in a straight flight with gravity off. It turns the weapon
	/// 90 degrees about its local z axis and starts the spin animation. The trigger collider takes
	/// the hits while the solid collider is off, and weaponHolder stays set so kills are credited
	/// to the thrower.
	/// </summary>
	public void ActivateWeaponThrow (Vector3 newPosition, Quaternion newRotation, Vector3 throwVelocity) {

		isThrown = true;
		
		triggerCollider.enabled = true;
		normalCollider.enabled = false;

		transform.SetParent (null);
		transform.position = newPosition;
		transform.rotation = newRotation * Quaternion.Euler (new Vector3(0, 0, 90));
		animComp.SetBool (spinHash, true);

		audioComp.clip = weaponThrowSound;
		audioComp.Play ();

		rbComp.isKinematic = false;
		rbComp.useGravity = false;
		rbComp.velocity = throwVelocity;

		// If nothing ends the throw, the weapon is deactivated after 10 seconds.
		Invoke ("DisableWeapon", 10);
	}

	/// <summary>
	/// Ends a throw, leaving the weapon pickable and without a holder. With no parent, it lies at
	/// newYPos with zero rotation; with a parent, it sticks to that transform.
	/// </summary>
	public void DeactivateWeaponThrow (Transform newParent, float newYPos) {

		// The flight timer is replaced by a fresh 10-second timer at the end.
		CancelInvoke ("DisableWeapon");

		isThrown = false;
		canBePickedUp = true;
		weaponHolder = null;

		// The trigger stays on so characters can walk into it to pick the weapon up.
		triggerCollider.enabled = true;
		normalCollider.enabled = false;

		animComp.SetBool (spinHash, false);

		if (newParent == null) {
			transform.position = new Vector3 (transform.position.x, newYPos, transform.position.z);
			transform.rotation = Quaternion.Euler (new Vector3(0, 0, 0));
		} else {
			transform.SetParent (newParent);
		}

		// Kinematic, so the weapon stays where it landed.
		rbComp.isKinematic = true;
		rbComp.useGravity = false;

		Invoke ("DisableWeapon", 10);
	}

	/// <summary>
	/// Attaches the weapon to a character at newParent's pose, clears every mode, tints the blade
	/// and returns this GameObject. It runs the one-time setup first, which the other methods rely
	/// on.
	/// </summary>
	public GameObject Pickup (GameObject newWeaponHolder, Transform newParent, int characterColorNumber) {
		WeaponInitSetup ();
		// Stops any pending deactivation from a throw or a landing.
		CancelInvoke ("DisableWeapon");

		weaponHolder = newWeaponHolder;

		transform.SetParent (newParent);
		transform.position = newParent.position;
		transform.rotation = newParent.rotation;

		isAttacking = false;
		isDefending = false;
		isThrown = false;
		canBePickedUp = false;

		trComp.enabled = false;
		// While the weapon is held, the trigger stays off until a swing enables it, and the solid
		// collider is on.
		triggerCollider.enabled = false;
		normalCollider.enabled = true;

		// A MaterialPropertyBlock colours this renderer without creating a material instance,
		// keeping any overrides already in the block.
		MaterialPropertyBlock bladeMat = new MaterialPropertyBlock ();
		bladeMesh.GetPropertyBlock (bladeMat);
		bladeMat.SetColor ("_Color", GameData.GetWeaponColor (characterColorNumber));
		bladeMesh.SetPropertyBlock (bladeMat);

		animComp.SetBool (spinHash, false);

		rbComp.isKinematic = true;
		rbComp.useGravity = false;

		return gameObject;
	}

	/// <summary>
	/// Releases the weapon with gravity and the given velocity and marks it pickable, then
	/// deactivates the GameObject right away through DisableWeapon.
	/// </summary>
	public void DropWeapon (Vector3 externalVelocity) {
		
		weaponHolder = null;
		transform.SetParent (null);

		isAttacking = false;
		isDefending = false;
		isThrown = false;
		canBePickedUp = true;

		trComp.enabled = false;

		triggerCollider.enabled = true;
		normalCollider.enabled = false;

        // SetBool is called only on an initialized Animator.
        if (animComp.isInitialized) {
            animComp.SetBool(spinHash, false);
        }

        rbComp.isKinematic = false;
		rbComp.useGravity = true;

		rbComp.velocity = externalVelocity;

		DisableWeapon ();
	}

	/// <summary>
	/// One-time setup, reached through Pickup. It fixes the shake values, hashes the spin
	/// parameter, caches the components, and makes triggerCollider a trigger that starts disabled.
	/// </summary>
	void WeaponInitSetup () {
		if (weaponInit) {
			weaponInit = false;
			isAttacking = false;
			isDefending = false;
			isThrown = false;
			canBePickedUp = false;

			screenShakeTime = 0.045f;
			screenShakeStrength = 0.475f;

			spinHash = Animator.StringToHash ("spin");

			animComp = GetComponent<Animator> ();
			rbComp = GetComponent<Rigidbody> ();
			audioComp = GetComponent<AudioSource> ();

			trComp.enabled = false;

			rbComp = GetComponent<Rigidbody> ();
			audioComp = GetComponent<AudioSource> ();
			triggerCollider.isTrigger = true;
			triggerCollider.enabled = false;
		}
	}

	/// <summary>
	/// Cancels every pending invoke on this behaviour before deactivating, so no further timer
	/// fires.
	/// </summary>
	void DisableWeapon () {
		CancelInvoke ();
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Clears pending invokes so none run against a destroyed object.
	/// </summary>
	void OnDestroy () {
		CancelInvoke ();
	}
}
