using UnityEngine;

public class BulletController : MonoBehaviour
{
	public GameData.BulletType bulletType;
	public AudioClip bulletHitSound;
	public AudioClip bulletKillSound;

	[HideInInspector]
	public GameObject shooter;
	[HideInInspector]
	public bool active;

	private bool bulletInit = true;
	private Rigidbody rbComp;
	private GameObject smokeTrail;
	private int bounce;
	private MineBullet mineBulletComp;
	private float screenShakeTime;
	private float screenShakeStrength;
	private float bulletVelocity;
	private float bulletForce;
	private float bulletDestroyTime;

	/// <summary>
	/// Runs each time the pooled object is re-enabled. Setup itself happens only on the first
	/// enable, while the destroy timer is scheduled on every enable. Mines get no timer here and
	/// stay until they are triggered or disabled.
	/// </summary>
	void OnEnable()
	{
		BulletInitSetup();

		if (bulletType != GameData.BulletType.mine)
		{
			// The timer starts on enable, before ActivateBullet has set the position and velocity.
			// DeflectBullet and BounceBullet restart it with the same duration.
			Invoke("DestroyBullet", bulletDestroyTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Mines spend their 0.75 second arming delay with active false, so triggers are ignored
		// until ActivateMine runs. DisableBullet also clears active, so a bullet cannot hit
		// anything a second time once it is spent.
		if (active)
		{
			//Hit levels, players, bots and enemies
				//Hit tagged "LevelTrap", "LevelProp", "Player", "Bot", "Enemy", "LevelObjective" and "Untagged"
			//Destroys tagged "Bullet" and "Weapon"
				//Destroy bullet (player/bot/enemy), destroy weapon (player/bot)

			if (other.gameObject == shooter || (other.GetComponent<RangedWeaponController>() && other.GetComponent<RangedWeaponController>().weaponHolder == shooter))
				return;

			//Rocket and grenade explodes on impact
			if (bulletType == GameData.BulletType.grenade || bulletType == GameData.BulletType.rocket)
			{
				// This decides whether the explosive detonates on this contact. It stays false for
				// weapon pickups, non-solid objectives and traps outside the list. Any other tag,
				// including players, bots, enemies, bullets and untagged level geometry, makes it
				// true.
				bool disableBullet = false;
				if (other.CompareTag("LevelTrap"))
				{
					switch (other.GetComponent<LevelTrap>().levelTrap)
					{
						case GameData.LevelTraps.explosiveBarrel:
						case GameData.LevelTraps.train:
						case GameData.LevelTraps.wreckingBall:
						case GameData.LevelTraps.truck:
						case GameData.LevelTraps.lowBarrelSpikes:
						case GameData.LevelTraps.highBarrelSpikes:
						case GameData.LevelTraps.rockCrusher:
						case GameData.LevelTraps.scooter:
							disableBullet = true;
							break;
						default:
							disableBullet = false;
							break;
					}
				}
				else if (other.CompareTag("LevelProp"))
				{
					// The prop reacts to being touched even when it lets the explosive pass
					// through. If the explosion then happens, the prop can be hit a second time by
					// the radius pass below.
					disableBullet = other.GetComponent<LevelProp>().stopsBullets;
					other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);
				}
				else if (other.CompareTag("WeaponPickup"))
				{
					disableBullet = false;
				}
				else if (other.CompareTag("LevelObjective"))
				{
					// A target objective always detonates the explosive and registers a hit for
					// the shooter, even when it is not solid.
					disableBullet = other.GetComponent<LevelObjective>().isSolid;

					if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target)
					{
						other.GetComponent<LevelObjective>().LevelObjectiveHit(shooter);
						disableBullet = true;
					}
				}
				else
				{
					disableBullet = true;
				}

				// This check comes after the tag chain, so a MeleeWeapon tag has already set
				// disableBullet to true through the final else. Returning here keeps the shooter's
				// own melee weapon from detonating the explosive.
				if (other.CompareTag("MeleeWeapon") && other.GetComponent<MeleeWeaponController>().weaponHolder == shooter)
					return;

				//Teleport world objects
				if (other.GetComponent<LevelTrap>() && other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active)
				{
					// An active teleporter moves the explosive instead of detonating it, and it
					// returns before the radius pass runs.
					other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);
					return;
				}

				if (disableBullet)
				{
					// The blast radius is 2.75 units, or 2 units when an enemy is the shooter.
					// Nothing checks line of sight, so anything within the radius is affected,
					// including through walls.
					Collider[] explosion = Physics.OverlapSphere(transform.position, 2.75f);
					// shooter is dereferenced without a null check, so an explosive must always be
					// fired through ActivateBullet with a real shooter.
					if (shooter.CompareTag("Enemy"))
					{
						explosion = Physics.OverlapSphere(transform.position, 2f);
					}
					if (explosion.Length > 0)
					{
						//Rocket and grenade explosion have radius
						int kills = 0;
						bool showScreenEffect = false;

						// -4 stands for "no team". Enemies are always passed as -4/-4 to
						// KillAllowed and ScoreUpdateAllowed.
						int shooterTeamNumber = -4;
						int enemyTeamNumber = -4;
						// enemyPlayerNumber holds the character being processed in the loop. The
						// killed values hold the last character whose kill was counted, which the
						// death screen and UpdateKillCount use, even when several were hit.
						int enemyPlayerNumber = -4;
						GameObject killedScreenEffect = null;
						int killedPlayerNumber = -4;
						int killedTeamNumber = -4;

						if (shooter.CompareTag("Player"))
						{
							shooterTeamNumber = shooter.GetComponent<PlayerController>().teamNumber;
						}
						else if (shooter.CompareTag("Bot"))
						{
							shooterTeamNumber = shooter.GetComponent<BotController>().teamNumber;
						}

						// OverlapSphere returns one entry per collider. A character with more than
						// one collider could be listed more than once, but the dead-state check
						// lets only its first entry through, as long as CreateRagdoll sets that
						// state.
						for (int i = 0; i < explosion.Length; i++)
						{
							//Explosion hits these tagged objects
							if (explosion[i].CompareTag("Player"))
							{
								// Self-harm is allowed: the shooter's own explosion can knock them
								// down even when KillAllowed refuses, but it adds nothing to
								// kills.
								if (explosion[i].GetComponent<PlayerController>().state != GameData.CharacterState.dead)
								{
									//Update score
									enemyTeamNumber = explosion[i].GetComponent<PlayerController>().teamNumber;
									enemyPlayerNumber = explosion[i].GetComponent<PlayerController>().playerNumber;

									//Check if killing is allowed
									if ((LevelControl.instance && LevelControl.instance.KillAllowed(shooterTeamNumber, enemyTeamNumber)) || shooter == explosion[i].gameObject || LevelEditorControl.instance)
									{
										if (!explosion[i].GetComponent<PlayerController>().invulnerable)
										{
											// The knockback points from the blast centre to one
											// unit above the victim's feet and is normalised, so
											// its strength is always bulletForce whatever the
											// distance. For a rocket that is 12, for a grenade 10.
											explosion[i].GetComponent<PlayerController>().CreateRagdoll((explosion[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, 0);

											if (LevelControl.instance)
											{
												// The direction here is from the blast towards the
												// victim. The enemy branch below uses the reverse
												// direction.
												LevelControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(explosion[i].transform.position + Vector3.up - transform.position), true, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else if (LevelEditorControl.instance)
											{
												LevelEditorControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(explosion[i].transform.position + Vector3.up - transform.position), true, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else
											{
												Debug.LogError("This code should not be reached");
											}

											//Update score, but do not count player hitting itself
											if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(shooterTeamNumber, enemyTeamNumber) && shooter != explosion[i].gameObject)
											{
												kills += 1;
												showScreenEffect = true;
												killedScreenEffect = explosion[i].gameObject;
												killedPlayerNumber = enemyPlayerNumber;
												killedTeamNumber = enemyTeamNumber;
											}
										}
									}
								}
							}
							else if (explosion[i].CompareTag("Bot"))
							{
								if (explosion[i].GetComponent<BotController>().state != GameData.CharacterState.dead)
								{
									//Update score
									enemyTeamNumber = explosion[i].GetComponent<BotController>().teamNumber;
									enemyPlayerNumber = explosion[i].GetComponent<BotController>().botNumber;

									//Check if killing is allowed
									if ((LevelControl.instance && LevelControl.instance.KillAllowed(shooterTeamNumber, enemyTeamNumber)) || shooter == explosion[i].gameObject || LevelEditorControl.instance)
									{
										if (!explosion[i].GetComponent<BotController>().invulnerable)
										{
											explosion[i].GetComponent<BotController>().CreateRagdoll((explosion[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, 0, shooter);

											if (LevelControl.instance)
											{
												LevelControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(explosion[i].transform.position + Vector3.up - transform.position), true, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else if (LevelEditorControl.instance)
											{
												LevelEditorControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(explosion[i].transform.position + Vector3.up - transform.position), true, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else
											{
												Debug.LogError("This code should not be reached");
											}

											//Update score, but do not count player hitting itself
											if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(shooterTeamNumber, enemyTeamNumber) && shooter != explosion[i].gameObject)
											{
												kills += 1;
												showScreenEffect = true;
												killedScreenEffect = explosion[i].gameObject;
												killedPlayerNumber = enemyPlayerNumber;
												killedTeamNumber = enemyTeamNumber;
											}
										}
									}
								}
							}
							else if (explosion[i].CompareTag("Enemy"))
							{
								if (explosion[i].GetComponent<EnemyController>().state != GameData.CharacterState.dead)
								{
									//Update score
									// Enemies have no team or player number, so the shooter cannot
									// trigger the self-harm bypass here.
									enemyTeamNumber = -4;
									enemyPlayerNumber = -4;

									//Check if killing is allowed
									if ((LevelControl.instance && LevelControl.instance.KillAllowed(shooterTeamNumber, enemyTeamNumber)) || LevelEditorControl.instance)
									{
										explosion[i].GetComponent<EnemyController>().EnemyHit((explosion[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, gameObject);

										if (!explosion[i].GetComponent<EnemyController>().isMachine)
										{
											if (LevelControl.instance)
											{
												LevelControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position- (explosion[i].transform.position + Vector3.up)), false, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else if (LevelEditorControl.instance)
											{
												LevelEditorControl.instance.CreateBloodParticles(explosion[i].transform.position + Vector3.up, Quaternion.LookRotation(transform.position - (explosion[i].transform.position + Vector3.up)), false, false, enemyPlayerNumber, enemyTeamNumber);
											}
											else
											{
												Debug.LogError("This code should not be reached");
											}
										}

										//Update score
										if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(shooterTeamNumber, enemyTeamNumber) && gameObject != explosion[i].gameObject)
										{
											kills += 1;
											killedScreenEffect = explosion[i].gameObject;
											killedPlayerNumber = enemyPlayerNumber;
											killedTeamNumber = enemyTeamNumber;
											showScreenEffect = true;
										}
									}
								}
							}
							else if (explosion[i].CompareTag("LevelProp"))
							{
								//Activate actions on collision with bullet
								explosion[i].GetComponent<LevelProp>().HitByBulletAction((explosion[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, shooter);
							}
							else if (explosion[i].CompareTag("LevelTrap"))
							{
								//Activate actions on collision with bullet
								explosion[i].GetComponent<LevelTrap>().HitByBulletAction((explosion[i].transform.position + Vector3.up - transform.position).normalized * bulletForce, shooter);
							}
							else if (explosion[i].CompareTag("Bullet"))
							{
								// This bullet appears in its own overlap result and must not
								// recurse into itself. Other bullets caught in the blast are
								// disabled without exploding. An explosive caught this way skips
								// its own explosion.
								if (explosion[i].gameObject != gameObject)
								{
									explosion[i].GetComponent<BulletController>().DisableBullet(explosion[i].gameObject);
								}
							}
						}

						//Update score
						if (shooter.CompareTag("Player"))
						{
							// This is called even when kills is 0, and killedTeamNumber stays
							// -4 if no kill was counted.
							shooter.GetComponent<PlayerController>().UpdateKillCount(kills, killedTeamNumber);
						}
						else if (shooter.CompareTag("Bot"))
						{
							shooter.GetComponent<BotController>().UpdateKillCount(kills, killedTeamNumber);
						}

						//Show screen effect
						if (showScreenEffect || kills > 0)
						{
							if (LevelControl.instance) //When player is killed by rocket or grenade and warping to spectator, bullet is already disabled and cannot create effect
							{
								LevelControl.instance.ActivateDeathEffectScreen(transform.position, killedPlayerNumber, gameObject, killedScreenEffect);
							}

							//Activate screen shake
							CameraController.instance.ActivateScreenShake(screenShakeTime, screenShakeStrength);
						}
					}

					//Create sound effect
					GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
					effectSound.SetActive(true);
					effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

					//Create explosion particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateExplosionParticles(transform.position);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateExplosionParticles(transform.position);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Disable bullet
					DisableBullet(gameObject);
				}
			}
			else //All other bullets
			{
				//Check hit melee weapons
				if (other.CompareTag("MeleeWeapon"))
				{
					// Mines ignore melee weapons entirely and cannot be deflected.
					if (bulletType == GameData.BulletType.mine)
						return;

					MeleeWeaponController weaponHit = other.GetComponent<MeleeWeaponController>(); //Get the weapon hit

					//No weapon holder, do not repeatedly delect weapon
					if (weaponHit.weaponHolder == null)
						return;
					
					// Checked in order: attacking, then defending, then thrown. A weapon that is
					// in none of these states lets the bullet pass through untouched.
					if (weaponHit.isAttacking) //Deflect bullet if weapon is attacking
					{
						//Create sound effect
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

						//Create effect sparks
						if (LevelControl.instance)
						{
							LevelControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelControl.instance.HitEffect();
						}
						else if (LevelEditorControl.instance)
						{
							LevelEditorControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelEditorControl.instance.HitEffect();
						}
						else
						{
							Debug.LogError("This code should not be reached");
						}

						//Vibrate controller if player
						if (weaponHit.weaponHolder.CompareTag("Player"))
						{
							weaponHit.weaponHolder.GetComponent<PlayerController>().VibratePlayerController(0.4f, 0.1f);
						}

						//Incoming bullet velocity is increased - 1.2f
						DeflectBullet(weaponHit.weaponHolder, new Vector3(weaponHit.weaponHolder.transform.position.x, transform.position.y, weaponHit.weaponHolder.transform.position.z) + weaponHit.weaponHolder.transform.forward * 1.5f, weaponHit.weaponHolder.transform.rotation, 1.2f);
					}
					else if (weaponHit.isDefending) //Deflect bullet if weapon is defending
					{
						//Stop defending
						weaponHit.DeactivateDefendMode();

						//Create sound effect
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

						//Create effect sparks
						if (LevelControl.instance)
						{
							LevelControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelControl.instance.HitEffect();
						}
						else if (LevelEditorControl.instance)
						{
							LevelEditorControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelEditorControl.instance.HitEffect();
						}
						else
						{
							Debug.LogError("This code should not be reached");
						}

						//Vibrate controller if player
						if (weaponHit.weaponHolder.CompareTag("Player"))
						{
							weaponHit.weaponHolder.GetComponent<PlayerController>().VibratePlayerController(0.4f, 0.1f);
						}

						//Incoming bullet velocity is increased - 1.1f
						DeflectBullet(weaponHit.weaponHolder, new Vector3(weaponHit.weaponHolder.transform.position.x, transform.position.y, weaponHit.weaponHolder.transform.position.z) + weaponHit.weaponHolder.transform.forward, weaponHit.weaponHolder.transform.rotation, 1.1f);
					}
					else if (weaponHit.isThrown) //Deflect bullet if weapon is thrown
					{
						//Create sound effect
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

						//Create effect sparks
						if (LevelControl.instance)
						{
							LevelControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelControl.instance.HitEffect();
						}
						else if (LevelEditorControl.instance)
						{
							LevelEditorControl.instance.CreateSparkParticles(other.ClosestPointOnBounds(transform.position));
							LevelEditorControl.instance.HitEffect();
						}
						else
						{
							Debug.LogError("This code should not be reached");
						}

						// The direction is from the bullet towards the thrown weapon. The pitch
						// and roll are then flattened so the deflected bullet stays horizontal.
						Quaternion bulletRotation = Quaternion.LookRotation(other.transform.position - transform.position); //Trust me this is the correct way
						bulletRotation.eulerAngles = new Vector3(0f, bulletRotation.eulerAngles.y, 0f); //Fix bullet rotation

						//Incoming bullet velocity is increased - 1.1f
						if (bulletType != GameData.BulletType.disc) //Dics don't move
						{
							DeflectBullet(weaponHit.weaponHolder, new Vector3(weaponHit.weaponHolder.transform.position.x, transform.position.y, weaponHit.weaponHolder.transform.position.z) + weaponHit.weaponHolder.transform.forward, bulletRotation, 1.1f);
						}

						// The weapon is handed no new target and dropped at its holder's height,
						// so it stops hitting things after blocking the bullet.
						weaponHit.DeactivateWeaponThrow(null, weaponHit.weaponHolder.transform.position.y); //Stop weapon from hitting other things
					}
				}
				//Check hit other bullets
				else if (other.CompareTag("Bullet"))
				{
					bool createSoundEffect = false;
					// The first flag is never set and the second is never cleared here, so
					// bullet-on-bullet contact is silent and always destroys both.
					bool disableBullet = true;

					//Projectile and own projectile do nothing/destroy,
						//mine does nothing
					if (shooter == other.GetComponent<BulletController>().shooter)
					{
						// Two bullets from the same shooter pass through each other.
						return;
					}
					// Explosives and mines are not destroyed by ordinary bullets. The other
					// bullet's own handler may still disable it, depending on its type.
					if (bulletType == GameData.BulletType.grenade || bulletType == GameData.BulletType.rocket  || bulletType == GameData.BulletType.mine)
					{
						return;
					}

					if (createSoundEffect) //Create sound effect
					{
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);
					}

					//Create bullet particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Disable bullet
					other.GetComponent<BulletController>().DisableBullet(other.gameObject);
					if (disableBullet)
					{
						DisableBullet(gameObject);
					}
				}
				//Check hit players
				else if (other.CompareTag("Player"))
				{
					//Own player do nothing
					if (shooter == other.gameObject)
					{
						// The shooter is compared by reference. After a deflection this is the
						// weapon holder, so the original shooter can be hit.
						return;
					}
					//Do nothing on dead player
					if (other.GetComponent<PlayerController>().state == GameData.CharacterState.dead)
					{
						return;
					}

					//Update score
					int shooterTeamNumber = -4;
					int enemyTeamNumber = other.GetComponent<PlayerController>().teamNumber;
					int enemyPlayerNumber = other.GetComponent<PlayerController>().playerNumber;

					if (shooter.CompareTag("Player"))
					{
						shooterTeamNumber = shooter.GetComponent<PlayerController>().teamNumber;
					}
					else if (shooter.CompareTag("Bot"))
					{
						shooterTeamNumber = shooter.GetComponent<BotController>().teamNumber;
					}

					//Check if killing is allowed
					if ((LevelControl.instance && LevelControl.instance.KillAllowed(shooterTeamNumber, enemyTeamNumber)) || LevelEditorControl.instance)
					{
						if (!other.GetComponent<PlayerController>().invulnerable)
						{
							//Create ragent incoming bullet velocity is added
							if (bulletType == GameData.BulletType.mine)
							{
								// The mine's push is not normalised, so its strength grows with
								// the distance between the victim and the mine. At 0.5 units away
								// with force 8, it is 4.
								other.GetComponent<PlayerController>().CreateRagdoll((other.transform.position - transform.position) * bulletForce, 0);
							}
							else
							{
								// The knockback follows the bullet's facing, so it equals the
								// bullet direction times the force. For a pistol that is 5.
								other.GetComponent<PlayerController>().CreateRagdoll(transform.forward * bulletForce, 0);
							}

							//Create sound effect
							GameObject impactSound = ObjectPooler.instance.GetSoundEffectControl();
							impactSound.SetActive(true);
							impactSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletKillSound);

							//Create blood particle effect (different on level from level editor)
							if (LevelControl.instance)
							{
								// The fourth argument is true for players and false for bots. What
								// that flag does is decided inside CreateBloodParticles.
								LevelControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, true, false, enemyPlayerNumber, enemyTeamNumber);
							}
							else if (LevelEditorControl.instance)
							{
								LevelEditorControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, true, false, enemyPlayerNumber, enemyTeamNumber);
							}
							else
							{
								Debug.LogError("This code should not be reached");
							}

							//Update score
							if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(shooterTeamNumber, enemyTeamNumber))
							{
								if (shooter.CompareTag("Player"))
								{
									shooter.GetComponent<PlayerController>().UpdateKillCount(1, enemyTeamNumber);
								}
								else if (shooter.CompareTag("Bot"))
								{
									shooter.GetComponent<BotController>().UpdateKillCount(1, enemyTeamNumber);
								}
							}

							//Show death screen if player
							if (LevelControl.instance)
							{
								LevelControl.instance.ActivateDeathEffectScreen(other.transform.position, enemyPlayerNumber, shooter, other.gameObject);
							}

							//Activate screen shake
							CameraController.instance.ActivateScreenShake(screenShakeTime, screenShakeStrength);
						}
					}

					//Create bullet particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Disable bullet
					if (bulletType != GameData.BulletType.disc)
					{
						DisableBullet(gameObject);
					}
				}
				//Check hit bots
				else if (other.CompareTag("Bot"))
				{
					//Own bot do nothing
					if (shooter == other.gameObject)
					{
						return;
					}
					//Do nothing on dead bot
					if (other.GetComponent<BotController>().state == GameData.CharacterState.dead)
					{
						return;
					}

					//Update score
					int shooterTeamNumber = -4;
					int enemyTeamNumber = other.GetComponent<BotController>().teamNumber;
					int enemyPlayerNumber = other.GetComponent<BotController>().botNumber;

					if (shooter.CompareTag("Player"))
					{
						shooterTeamNumber = shooter.GetComponent<PlayerController>().teamNumber;
					}
					else if (shooter.CompareTag("Bot"))
					{
						shooterTeamNumber = shooter.GetComponent<BotController>().teamNumber;
					}

					//Check if killing is allowed
					if ((LevelControl.instance && LevelControl.instance.KillAllowed(shooterTeamNumber, enemyTeamNumber)) || LevelEditorControl.instance)
					{
						if (!other.GetComponent<BotController>().invulnerable)
						{
							//Create ragent, incoming bullet velocity added
							if (bulletType == GameData.BulletType.mine)
							{
								other.GetComponent<BotController>().CreateRagdoll((other.transform.position - transform.position) * bulletForce, 0, shooter);
							}
							else
							{
								other.GetComponent<BotController>().CreateRagdoll(transform.forward * bulletForce, 0, shooter);
							}

							//Create sound effect
							GameObject impactSound = ObjectPooler.instance.GetSoundEffectControl();
							impactSound.SetActive(true);
							impactSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletKillSound);

							//Create blood particle effect (different on level from level editor)
							if (LevelControl.instance)
							{
								LevelControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, false, false, enemyPlayerNumber, enemyTeamNumber);
							}
							else if (LevelEditorControl.instance)
							{
								LevelEditorControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, false, false, enemyPlayerNumber, enemyTeamNumber);
							}
							else
							{
								Debug.LogError("This code should not be reached");
							}

							//Update score
							if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(shooterTeamNumber, enemyTeamNumber))
							{
								if (shooter.CompareTag("Player"))
								{
									shooter.GetComponent<PlayerController>().UpdateKillCount(1, enemyTeamNumber);
								}
								else if (shooter.CompareTag("Bot"))
								{
									shooter.GetComponent<BotController>().UpdateKillCount(1, enemyTeamNumber);
								}
							}

							//Show death screen if player
							if (LevelControl.instance)
							{
								LevelControl.instance.ActivateDeathEffectScreen(other.transform.position, enemyPlayerNumber, shooter, other.gameObject);
							}

							//Activate screen shake
							CameraController.instance.ActivateScreenShake(screenShakeTime, screenShakeStrength);
						}
					}
						
					//Create bullet particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Disable bullet
					if (bulletType != GameData.BulletType.disc)
					{
						DisableBullet(gameObject);
					}
				}
				//Check hit enemies
				else if (other.CompareTag("Enemy"))
				{
					//Shooter itself do nothing
					if (shooter == other.gameObject)
					{
						return;
					}
					//Do nothing on dead enemy
					if (other.GetComponent<EnemyController>().state == GameData.CharacterState.dead)
					{
						return;
					}



					//Update score
					if ((LevelControl.instance && LevelControl.instance.KillAllowed(-4, -4)) || LevelEditorControl.instance)
					{
						//Create ragent, incoming bullet velocity added
						if (bulletType == GameData.BulletType.mine)
						{
							// EnemyHit receives the shooter, while explosions pass the bullet
							// object itself.
							other.GetComponent<EnemyController>().EnemyHit((other.transform.position - transform.position) * bulletForce, shooter);
						}
						else
						{
							other.GetComponent<EnemyController>().EnemyHit(transform.forward * bulletForce, shooter);
						}

						//Create sound effect
						GameObject impactSound = ObjectPooler.instance.GetSoundEffectControl();
						impactSound.SetActive(true);
						impactSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletKillSound);

						//Create blood particle effect (different on level from level editor)
						if (!other.GetComponent<EnemyController>().isMachine)
						{
							if (LevelControl.instance)
							{
								LevelControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, false, true, -4, -4);
							}
							else if (LevelEditorControl.instance)
							{
								LevelEditorControl.instance.CreateBloodParticles(other.transform.position + Vector3.up, transform.rotation, false, true, -4, -4);
							}
							else
							{
								Debug.LogError("This code should not be reached");
							}
						}

						//Update score
						if (LevelControl.instance && LevelControl.instance.ScoreUpdateAllowed(-4, -4))
						{
							// Only player shooters earn credit for enemy kills. Bots get nothing
							// here.
							if (shooter.CompareTag("Player"))
							{
								shooter.GetComponent<PlayerController>().UpdateKillCount(1, -4);
							}
						}

						//Show death screen if player
						if (LevelControl.instance)
						{
							LevelControl.instance.ActivateDeathEffectScreen(other.transform.position, -4, shooter, other.gameObject);
						}

						//Activate screen shake
						CameraController.instance.ActivateScreenShake(screenShakeTime, screenShakeStrength);
					}
						
					//Create bullet particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Disable bullet
					if (bulletType != GameData.BulletType.disc)
					{
						DisableBullet(gameObject);
					}
				}
				//Check hit LevelProp
				else if (other.CompareTag("LevelProp"))
				{
					// Mines have no surface or prop reaction. They are moved only by characters,
					// enemies and explosions.
					if (bulletType == GameData.BulletType.mine)
						return;

					if (other.GetComponent<LevelProp>().stopsBullets)
					{
						// The prop receives the raw velocity as the impulse, while explosions pass
						// a normalised direction times the force.
						other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);

						//Create sound effect
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

						//Create particle effect
						if (LevelControl.instance)
						{
							LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
						}
						else if (LevelEditorControl.instance)
						{
							LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
						}
						else
						{
							Debug.LogError("This code should not be reached");
						}

						//Bounce or disable bullet
						if (bulletType == GameData.BulletType.bounce)
						{
							// A bounce bullet still shows hit effects on each bounce. With no
							// bounces left, or no matching surface found by the cast, it falls
							// through to disabling.
							if (bounce > 0)
							{
								if (BounceBullet(other.gameObject))
								{
									return;
								}
							}
						}
						// The hit object becomes the parent of any arrow or disc decal, so the
						// stuck projectile moves with it.
						DisableBullet(other.gameObject);
					}
					else
					{
						//Activate actions on collision with bullet
						other.GetComponent<LevelProp>().HitByBulletAction(rbComp.velocity, shooter);
					}
				}
				//Check hit LevelTrap
				else if (other.CompareTag("LevelTrap"))
				{
					if (bulletType == GameData.BulletType.mine)
					{
						return;
					}

					// This list includes bulletTrap, unlike the explosive list. Any other
					// non-teleporter trap lets bullets pass with no reaction.
					bool disableBullet = false;
					switch (other.GetComponent<LevelTrap>().levelTrap)
					{
						case GameData.LevelTraps.explosiveBarrel:
						case GameData.LevelTraps.train:
						case GameData.LevelTraps.wreckingBall:
						case GameData.LevelTraps.truck:
						case GameData.LevelTraps.lowBarrelSpikes:
						case GameData.LevelTraps.highBarrelSpikes:
						case GameData.LevelTraps.rockCrusher:
						case GameData.LevelTraps.bulletTrap:
						case GameData.LevelTraps.scooter:
							disableBullet = true;
							break;
						default:
							disableBullet = false;
							break;
					}

					//Teleporter
					if (other.GetComponent<LevelTrap>().levelTrap == GameData.LevelTraps.teleporter && other.GetComponent<LevelTrap>().active)
					{
						// Teleporting does not restart the destroy timer.
						other.GetComponent<LevelTrap>().TeleportObject(gameObject, transform.position);
						return;
					}
					else
					{
						if (disableBullet)
						{
							//Activate actions on collision with bullet
							other.GetComponent<LevelTrap>().HitByBulletAction(rbComp.velocity, shooter);

							//Create sound effect
							GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
							effectSound.SetActive(true);
							effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

							//Create particle effect
							if (LevelControl.instance)
							{
								LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
							}
							else if (LevelEditorControl.instance)
							{
								LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
							}
							else
							{
								Debug.LogError("This code should not be reached");
							}

							//Bounce or disable bullet
							if (bulletType == GameData.BulletType.bounce)
							{
								if (bounce > 0)
								{
									if (BounceBullet(other.gameObject))
									{
										return;
									}
								}
							}
							DisableBullet(other.gameObject);
						}
					}
				}
				//Check hit LevelObjective
				else if (other.CompareTag("LevelObjective"))
				{
					if (bulletType == GameData.BulletType.mine)
					{
						return;
					}

					bool isSolid = other.GetComponent<LevelObjective>().isSolid;
					// A target objective stops bullets even when it is not solid. Other non-solid
					// objectives are passed through silently.
					if (isSolid || other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target)
					{
						if (other.GetComponent<LevelObjective>().levelObjective == GameData.LevelObjectives.target)
						{
							other.GetComponent<LevelObjective>().LevelObjectiveHit(shooter);
						}

						//Create sound effect
						GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
						effectSound.SetActive(true);
						effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

						//Create particle effect
						if (LevelControl.instance)
						{
							LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
						}
						else if (LevelEditorControl.instance)
						{
							LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
						}
						else
						{
							Debug.LogError("This code should not be reached");
						}

						//Bounce or disable bullet
						if (bulletType == GameData.BulletType.bounce)
						{
							if (bounce > 0)
							{
								if (BounceBullet(other.gameObject))
								{
									return;
								}
							}
						}
						DisableBullet(other.gameObject);
					}
				}
				//Check hit Untagged objects (surface of levels)
				else if (other.CompareTag("Untagged"))
				{
					// Untagged means level geometry. Every non-mine bullet stops here or bounces.
					if (bulletType == GameData.BulletType.mine)
					{
						return;
					}

					//Create sound effect
					GameObject effectSound = ObjectPooler.instance.GetSoundEffectControl();
					effectSound.SetActive(true);
					effectSound.GetComponent<SoundEffectController>().SoundEffectInitSetup(bulletHitSound);

					//Create particle effect
					if (LevelControl.instance)
					{
						LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else if (LevelEditorControl.instance)
					{
						LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
					}
					else
					{
						Debug.LogError("This code should not be reached");
					}

					//Bounce or disable bullet
					if (bulletType == GameData.BulletType.bounce)
					{
						if (bounce > 0)
						{
							if (BounceBullet(other.gameObject))
							{
								return;
							}
						}
					}
					DisableBullet(other.gameObject);
				}
			}
		}
	}

	public void ActivateBullet(GameObject newShooter, Vector3 newPosition, Quaternion newRotation)
	{
		active = true;

		shooter = newShooter;
		transform.position = newPosition;
		transform.rotation = newRotation;
		if (bulletType == GameData.BulletType.grenade)
		{
			// A grenade is thrown upward by adding 0.9 to the y part of the forward vector. The
			// magnitude is therefore about 14 × √(1 + 0.81) ≈ 18.8 for level aim, and gravity is
			// enabled for grenades.
			rbComp.velocity = (transform.forward + new Vector3(0f, 0.9f, 0f)) * bulletVelocity;
		}
		else
		{
			rbComp.velocity = transform.forward * bulletVelocity;
		}

		//Create smoke trail
		switch (bulletType)
		{
			case GameData.BulletType.grenade:
			case GameData.BulletType.rocket:
				smokeTrail = ObjectPooler.instance.GetBulletSmokeTrailParticle();
				// The trail follows this bullet until DisableBullet clears its parent reference.
				smokeTrail.GetComponent<ParticleSystemControlAlternative>().parent = gameObject;
				smokeTrail.transform.position = transform.position;
				smokeTrail.transform.rotation = transform.rotation;
				smokeTrail.SetActive(true);
				break;
			case GameData.BulletType.bounce:
				// The bounce count is reset on every fire. Counting the final surface hit, a
				// bullet makes 3 ricochets and stops on the 4th surface.
				bounce = 3;
				break;
			case GameData.BulletType.mine:
				// The mine is placed inactive and motionless. It arms after 0.75 seconds through
				// ActivateMine.
				active = false;
				rbComp.velocity = Vector3.zero;
				mineBulletComp.ResetMineBullet();

				Invoke("ActivateMine", 0.75f);
				break;
			default:
				break;
		}
	}

	private void DeflectBullet(GameObject newShooter, Vector3 newPosition, Quaternion newRotation, float increaseVelocity)
	{
		//Slightly increases velocity
		shooter = newShooter;
		// Rotation is set before the new velocity because transform.forward is read below.
		transform.rotation = newRotation;
		transform.position = newPosition;

		//Increase velocity slightly, keep it horizontal
		Vector3 newVelocity = transform.forward * (bulletVelocity * increaseVelocity);
		// Dropping the y part means the speed can be below bulletVelocity × increaseVelocity when
		// the holder is tilted.
		newVelocity.y = 0f;

		//Set bullet new velocity
		rbComp.velocity = newVelocity;

		//Bounce bullet 3 times
		if (bulletType == GameData.BulletType.bounce)
		{
			// A deflected bounce bullet gets its full 3 bounces back.
			bounce = 3;
		}

		//Reset destroy time
		CancelInvoke("DestroyBullet");
		Invoke("DestroyBullet", bulletDestroyTime);
	}

	//Function called by a boucing bullet to bounce on a wall
	private bool BounceBullet(GameObject hitObject)
	{
		//Use up one bounce
		bounce -= 1;

		//Raycast to look for a wall to bounce off, slightly behind the bullet
		RaycastHit[] hit;
		// The cast starts one unit behind the bullet and looks 5 units ahead, so it reaches the
		// surface the bullet has already entered. The level editor has no LevelControl, so there
		// the cast takes the default layers; only the hit object counts below.
		hit = Physics.SphereCastAll(transform.position + -transform.forward, 0.15f, transform.forward, 5f, LevelControl.instance ? (int)LevelControl.instance.layerMaskBullet : Physics.DefaultRaycastLayers);
		for (int i = 0; i < hit.Length; i++)
		{
			//Bullet bounces off the object it hit
			if (hit[i].transform.gameObject == hitObject)
			{
				//Ricochet direction
				Vector3 normal = hit[i].normal;
				// This is the standard reflection, 2(v·n)n − v, negated: -(2(v·n)n − v) = v −
				// 2(v·n)n. The speed is kept. Example: v=(0,0,10), n=(0,0,-1) gives (0,0,-10).
				Vector3 forward = 2f * Vector3.Dot(rbComp.velocity, normal) * normal - rbComp.velocity;
				// Without the negation the result would be the mirror image, not a ricochet.
				forward *= -1;

				//Set bullet new velocity
				rbComp.velocity = forward;
				transform.forward = rbComp.velocity.normalized;

				//Reset destroy time
				CancelInvoke("DestroyBullet");
				Invoke("DestroyBullet", bulletDestroyTime);

				return true;
			}
		}

		// No cast hit on the same object leaves the bullet to be disabled, even though a bounce
		// was already spent.
		return false;
	}

	//Function to destroy a bullet after a certain amount of time if it has not hit anything
	private void DestroyBullet()
	{
		//Reset destroy time and destroy bullet
		CancelInvoke("DestroyBullet");
		if (LevelControl.instance)
		{
			LevelControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
		}
		else if (LevelEditorControl.instance)
		{
			LevelEditorControl.instance.CreateBulletHitParticles(transform.position, transform.rotation);
		}
		DisableBullet(gameObject);
	}

	//Function called by a mine bullet after it has spawned
	private void ActivateMine()
	{
		//Arm mine
		CancelInvoke("ActivateMine");
		active = true;
		mineBulletComp.ActivateMineBullet();

		//Set mine color
		if (shooter.CompareTag("Player"))
		{
			// The player number indexes characterColorNumber directly, so it must be in range.
			mineBulletComp.SetColorOfMineBullet(GameData.GetColor(GameData.characterColorNumber[shooter.GetComponent<PlayerController>().playerNumber]));
		}
		else if (shooter.CompareTag("Bot"))
		{
			if (GameData.gameMode == GameData.GameMode.multiplayer && GameData.multiplayerMatchType == GameData.MatchType.survival)
			{
				mineBulletComp.SetColorOfMineBullet(GameData.GetColor(10)); //White color
			}
			else
			{
				mineBulletComp.SetColorOfMineBullet(GameData.GetColor(GameData.characterColorNumber[shooter.GetComponent<BotController>().botNumber]));
			}
		}
	}

	//Function called by bullet on object enable
	private void BulletInitSetup()
	{
		// The component and the per-type settings are read only once per pooled object. The values
		// are constants, so re-enabling does not change them.
		if (bulletInit)
		{
			//Disable this function
			bulletInit = false;

			//Initial bullet setting
			rbComp = GetComponent<Rigidbody>();
			smokeTrail = null;
			rbComp.isKinematic = false;
			// Gravity is off for every type except the grenade, which turns it back on below.
			rbComp.useGravity = false;

			//Bullet specific setting
			switch (bulletType)
			{
				case GameData.BulletType.pistol:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.45f;
						bulletVelocity = 18f; //Velocity
						bulletForce = 5f; //Knock down force
						bulletDestroyTime = 7f; //Time before automatically destroy bullet
						break;
					}
				case GameData.BulletType.arrow:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.5f;
						bulletVelocity = 19f; //Velocity
						bulletForce = 4f; //Knock down force
						bulletDestroyTime = 7f; //Time before automatically destroy bullet
						break;
					}
				case GameData.BulletType.disc:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.5f;
						bulletVelocity = 15f; //Velocity
						bulletForce = 4f; //Knock down force
						bulletDestroyTime = 7f; //Time before automatically destroy bullet
						break;
					}
				case GameData.BulletType.mine:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.5f;
						bulletVelocity = 0f; //Velocity
						bulletForce = 8f; //Knock down force
						// This value is never used for mines, because OnEnable schedules no
						// destroy timer for them.
						bulletDestroyTime = 1000f; //Time before automatically destroy bullet
						mineBulletComp = GetComponent<MineBullet>();
						break;
					}
				case GameData.BulletType.bounce:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.5f;
						bulletVelocity = 15f; //Velocity
						bulletForce = 7f; //Knock down force
						bulletDestroyTime = 10f; //Time before automatically destroy bullet
						break;
					}
				case GameData.BulletType.grenade:
					{
						rbComp.useGravity = true;
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.55f;
						bulletVelocity = 14f; //Velocity
						bulletForce = 10f; //Knock down force
						bulletDestroyTime = 7f; //Time before automatically destroy bullet
						break;
					}
				case GameData.BulletType.rocket:
					{
						screenShakeTime = 0.05f;
						screenShakeStrength = 0.6f;
						bulletVelocity = 20f; //Velocity
						bulletForce = 12f; //Knock down force
						bulletDestroyTime = 7f; //Time before automatically destroy bullet
						break;
					}
				default:
					{
						Debug.LogError("Bullet type does not exist and is not initialized");
						break;
					}
			}
		}
	}

	public void DisableBullet(GameObject hitObject)
	{
		//Create decals
		switch (bulletType)
		{
			case GameData.BulletType.arrow:
				//Create arrow decal
				if (hitObject != gameObject)
				{
					GameObject newArrow = ObjectPooler.instance.GetArrowMesh();
					newArrow.transform.position = transform.position;
					newArrow.transform.rotation = transform.rotation;
					// Parenting under the hit object means the decal follows props that move.
					newArrow.transform.SetParent(hitObject.transform);
					newArrow.SetActive(true);
				}
				break;
			case GameData.BulletType.disc:
				//Create disc decal
				if (hitObject != gameObject)
				{
					GameObject newDisc = ObjectPooler.instance.GetDiscMesh();
					newDisc.transform.position = transform.position;
					newDisc.transform.rotation = transform.rotation;
					newDisc.transform.SetParent(hitObject.transform);
					newDisc.SetActive(true);
				}
				break;
			case GameData.BulletType.mine:
				// Every mine disable plays an explosion, including a mine taken out by another
				// bullet.
				GameObject newMineExplosionParticle = ObjectPooler.instance.GetMineExplosionParticle();
				newMineExplosionParticle.transform.position = transform.position;
				newMineExplosionParticle.transform.rotation = transform.rotation;
				newMineExplosionParticle.SetActive(true);
				break;
			default:
				break;
		}

		//Remove smoke trail
		if (smokeTrail != null)
		{
			// Only the parent link is cleared here; the trail object is left active.
			smokeTrail.GetComponent<ParticleSystemControlAlternative>().parent = null;
		}
		smokeTrail = null;

		//Reset active
		active = false;

		//Disable the object
		gameObject.SetActive(false);
	}

	private void OnDisable()
	{
		// Stopping the timers keeps a pooled bullet that is later reused from being destroyed or
		// armed early.
		CancelInvoke();
	}
}
