// The prefabs that several scenes share: characters, ragdolls, weapons, bullets, effects and the pooled
// sound, made of the game's own classes, and the ObjectPooler that holds them.
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes {

	// The layer of the characters: the levels' aim masks look for it.
	public const int CharacterLayer = 8;
	// The number of bones of a character and its ragdoll; bone 10 is the head.
	const int Bones = 11;

	// The pool of a level: every prefab field and pooledObjects set, as ObjectPooler.Awake needs.
	public static ObjectPooler AddObjectPooler () {
		// Creates the pool and sets each of its fields from the builders below. Bot and
		// survivalBot come from one builder with different names, and the two ragdolls differ in
		// name and the headless flag.
		ObjectPooler pooler = Obj<ObjectPooler> ("ObjectPooler");
		pooler.pooledObjects = Obj ("PooledObjects", pooler.transform).transform;
		pooler.player = PlayerPrefab ();
		pooler.bot = BotPrefab ("Bot");
		pooler.survivalBot = BotPrefab ("SurvivalBot");
		pooler.ragdoll = RagdollPrefab ("Ragdoll", false);
		pooler.headlessRagdoll = RagdollPrefab ("HeadlessRagdoll", true);
		pooler.ragdollHead = RagdollHeadPrefab ();
		pooler.katana = KatanaPrefab ();
		pooler.pistolBullet = BulletPrefab ("PistolBullet", GameData.BulletType.pistol);
		pooler.arrowBullet = BulletPrefab ("ArrowBullet", GameData.BulletType.arrow);
		pooler.discBullet = BulletPrefab ("DiscBullet", GameData.BulletType.disc);
		pooler.mineBullet = BulletPrefab ("MineBullet", GameData.BulletType.mine);
		pooler.bounceBullet = BulletPrefab ("BounceBullet", GameData.BulletType.bounce);
		pooler.grenadeBullet = BulletPrefab ("GrenadeBullet", GameData.BulletType.grenade);
		pooler.rocketBullet = BulletPrefab ("RocketBullet", GameData.BulletType.rocket);
		pooler.discMesh = TimedPrefab ("DiscMesh", 10f);
		pooler.arrowMesh = TimedPrefab ("ArrowMesh", 10f);
		pooler.muzzleFlashParticle = ParticlePrefab ("MuzzleFlashParticle");
		pooler.characterSpawnParticle = ParticlePrefab ("CharacterSpawnParticle");
		pooler.characterSpawnPositionParticle = ParticlePrefab ("CharacterSpawnPositionParticle");
		pooler.sparkParticle = ParticlePrefab ("SparkParticle");
		pooler.explosionParticle = ParticlePrefab ("ExplosionParticle");
		pooler.mineExplosionParticle = ParticlePrefab ("MineExplosionParticle");
		pooler.bulletHitParticle = ParticlePrefab ("BulletHitParticle");
		pooler.bloodParticle = BloodParticlePrefab ();
		pooler.bulletSmokeTrailParticle = SmokeTrailPrefab ();
		// The invulnerability particle gets no control component, unlike ParticlePrefab, so
		// nothing here gives it a timer.
		GameObject invulnerability = Prefab ("CharacterInvulnerabilityParticle");
		invulnerability.AddComponent<ParticleSystem> ();
		invulnerability.AddComponent<ParticleSystemRenderer> ();
		pooler.characterInvulnerabilityParticle = invulnerability;
		pooler.pixelatedEffect = TimedPrefab ("PixelatedEffect", 0.5f);
		pooler.soundEffectControl = SoundEffectPrefab ();
		return pooler;
	}

	static GameObject BloodParticlePrefab () {
		// A ParticlePrefab with BloodParticleColor added, so it also carries the 1-second
		// ParticleSystemControl timer.
		GameObject go = ParticlePrefab ("BloodParticle");
		go.AddComponent<BloodParticleColor> ();
		return go;
	}

	static GameObject SmokeTrailPrefab () {
		GameObject go = Prefab ("BulletSmokeTrailParticle");
		go.AddComponent<ParticleSystem> ();
		go.AddComponent<ParticleSystemRenderer> ();
		// The smoke trail uses ParticleSystemControlAlternative instead of ParticleSystemControl,
		// with the same 1-second timer.
		go.AddComponent<ParticleSystemControlAlternative> ().timer = 1f;
		return go;
	}

	// The pooled one-shot sound.
	static GameObject SoundEffectPrefab () {
		GameObject go = Prefab ("SoundEffectControl");
		go.AddComponent<AudioSource> ();
		go.AddComponent<SoundEffectController> ();
		return go;
	}

	// A particle effect that switches itself off.
	static GameObject ParticlePrefab (string name) {
		GameObject go = Prefab (name);
		go.AddComponent<ParticleSystem> ();
		go.AddComponent<ParticleSystemRenderer> ();
		// Every particle made here gets the same 1-second timer, whatever its name.
		go.AddComponent<ParticleSystemControl> ().timer = 1f;
		return go;
	}

	// A mesh or screen effect that switches itself off after the time.
	static GameObject TimedPrefab (string name, float timer) {
		GameObject go = Prefab (name);
		go.AddComponent<MeshRenderer> ();
		// Called with 10 seconds for the disc and arrow meshes and 0.5 for the pixelated effect.
		go.AddComponent<EffectTimer> ().timer = timer;
		return go;
	}

	// The parts a player and a bot share: the body with its colliders, agent and animator (the states
	// whose hooks the controllers rely on), the bones, the trails, the hands and holders.
	class Body {
		/// <summary>
		/// Holds the pieces CharacterBody makes, so PlayerPrefab and BotPrefab can copy them into
		/// their own controllers' fields. bones has Bones (eleven) entries and trails two.
		/// </summary>
		public GameObject root;
		public Renderer mesh;
		public GameObject[] bones = new GameObject[Bones];
		public TrailRenderer[] trails = new TrailRenderer[2];
		public ParticleSystem dust;
		public Transform meleeHand, rangedHand, meleeHolder, rangedHolder, maskHolder, flagHolder;
		public GameObject cape;
		public RangedWeaponController gun;
	}

	/// <summary>
	/// Builds the shared body on a prefab root that carries the given tag and CharacterLayer. The
	/// animator is added first, then the physics and audio components, then the children
	/// CharacterBody stores in the Body.
	/// </summary>
	static Body CharacterBody (string name, string tag) {
		Body b = new Body ();
		b.root = Prefab (name);
		b.root.tag = tag;
		b.root.layer = CharacterLayer;
		// Five clips, each a trigger playing one state of its own name. Throw is the one clip the
		// network player lacks.
		AnimatorWith (b.root, new [] { "attack attack", "defend defend", "rangedAttack rangedAttack", "roll roll", "throw throw" },
			("attack", ScriptableObject.CreateInstance<CharacterAttackAnim> ()),
			("defend", ScriptableObject.CreateInstance<CharacterDefendAnim> ()),
			("rangedAttack", ScriptableObject.CreateInstance<CharacterRangedAttackAnim> ()),
			("roll", ScriptableObject.CreateInstance<CharacterRollAnimComplete> ()),
			("throw", ScriptableObject.CreateInstance<CharacterThrowWeaponAnimStart> ()));
		b.root.AddComponent<CharacterController> ();
		CapsuleCollider capsule = b.root.AddComponent<CapsuleCollider> ();
		// Centered 1 unit up with height 1.8, the capsule spans from 0.1 to 1.9 above the root's
		// origin.
		capsule.center = new Vector3 (0f, 1f, 0f);
		capsule.height = 1.8f;
		b.root.AddComponent<NavMeshAgent> ();
		b.root.AddComponent<AudioSource> ();
		Transform t = b.root.transform;
		b.mesh = Obj<SkinnedMeshRenderer> ("Mesh", t);
		// The bones are direct children of the root, named Bone0 to Bone10, each with a
		// BoxCollider, a Rigidbody and the BodyPart tag.
		for (int i = 0; i < Bones; i++) {
			b.bones [i] = Bone (i, t);
		}
		for (int i = 0; i < b.trails.Length; i++) {
			b.trails [i] = Obj<TrailRenderer> ("DashEffect" + i, t);
		}
		b.dust = Obj<ParticleSystem> ("WalkingDust", t);
		b.dust.gameObject.AddComponent<ParticleSystemRenderer> ();
		b.meleeHand = Obj ("MeleeWeaponHand", t).transform;
		b.rangedHand = Obj ("RangedWeaponHand", t).transform;
		b.meleeHolder = Obj ("MeleeWeaponHolder", t).transform;
		b.rangedHolder = Obj ("RangedWeaponHolder", t).transform;
		b.maskHolder = Obj ("MaskHolder", t).transform;
		b.flagHolder = Obj ("FlagHolder", t).transform;
		b.cape = Obj<MeshRenderer> ("Cape", t).gameObject;
		// The ranged weapon sits in the ranged holder, not the hand, and its weaponHolder points
		// back at the root.
		b.gun = Obj<RangedWeaponController> ("RangedWeapon", b.rangedHolder);
		b.gun.tag = "RangedWeapon";
		b.gun.gameObject.AddComponent<AudioSource> ();
		b.gun.glowMesh = Obj<MeshRenderer> ("Glow", b.gun.transform);
		b.gun.emptyClipSound = new AudioClip ();
		b.gun.muzzle = Obj ("Muzzle", b.gun.transform).transform;
		b.gun.weaponHolder = b.root;
		return b;
	}

	// Stands in for an animator controller asset: each clip names the trigger that starts it and the
	// states it then plays in turn, each for the clip length, before it goes back to "idle"; a reset
	// trigger goes back to "idle" at once. The Animator stand-in runs the states' hooks.
	public class AnimatorStates : MonoBehaviour {

		/// <summary>
		/// Each entry is space-separated: the trigger name first, then the states in play order.
		/// clipLength is the seconds each state lasts.
		/// </summary>
		public string[] clips;
		public float clipLength = 0.4f;

		Animator anim;
		/// <summary>
		/// playing holds the split clip in progress, step the index of its current state, and left
		/// the seconds until the next change.
		/// </summary>
		string[] playing;
		int step;
		float left;

		void Awake () {
			anim = GetComponent<Animator> ();
		}

		void Update () {
			// The single | consumes both "reset" and "Reset" each frame, whichever was set, and a
			// reset drops the clip and enters idle. Otherwise the timer runs only while a clip
			// plays, and at zero the next state starts.
			if (anim.ConsumeTrigger ("reset") | anim.ConsumeTrigger ("Reset")) {
				playing = null;
				Next ();
			} else if (playing != null && (left -= Time.deltaTime) <= 0f) {
				step++;
				Next ();
			}
			// Triggers are checked after the timer, so a trigger set this frame starts its clip at
			// once, even right after a reset. The break stops at the first matching trigger; later
			// clips' triggers are not consumed this frame.
			foreach (string clip in clips) {
				string[] parts = clip.Split (' ');
				if (anim.ConsumeTrigger (parts [0])) {
					playing = parts;
					// Step 1 skips the trigger name at index 0. For example, "roll roll" splits to
					// ["roll", "roll"]: step 1 enters roll, and after 0.4 seconds step 2 equals
					// the length, so Next enters idle.
					step = 1;
					Next ();
					break;
				}
			}
		}

		void Next () {
			// left is reset on every state change, including the change to idle.
			left = clipLength;
			if (playing != null && step < playing.Length) {
				anim.EnterState (playing [step]);
			} else {
				playing = null;
				anim.EnterState ("idle");
			}
		}
	}

	// An animator with the hooks the code relies on attached to their states, driven by its clips.
	public static Animator AnimatorWith (GameObject go, string[] clips, params (string state, StateMachineBehaviour hook)[] hooks) {
		// The Animator is added before AnimatorStates because AnimatorStates.Awake looks it up
		// with GetComponent. clips is set right after, before any Update reads it.
		Animator anim = go.AddComponent<Animator> ();
		foreach (var h in hooks) {
			anim.AddStateBehaviour (h.state, h.hook);
		}
		go.AddComponent<AnimatorStates> ().clips = clips;
		return anim;
	}

	static GameObject Bone (int i, Transform parent) {
		// Bones are named Bone plus index, tagged BodyPart, and each carries its own BoxCollider
		// and Rigidbody.
		GameObject bone = Obj ("Bone" + i, parent);
		bone.tag = "BodyPart";
		bone.AddComponent<BoxCollider> ();
		bone.AddComponent<Rigidbody> ();
		return bone;
	}

	static GameObject PlayerPrefab () {
		// Copies the shared body into PlayerController's fields. Only the player gets an exit
		// arrow, filled and given its own Animator.
		Body b = CharacterBody ("Player", "Player");
		PlayerController p = b.root.AddComponent<PlayerController> ();
		p.mesh = b.mesh;
		p.bodyParts = b.bones;
		p.dashEffect = b.trails;
		p.walkingDustParticles = b.dust;
		p.meleeWeaponHand = b.meleeHand;
		p.rangedWeaponHand = b.rangedHand;
		p.meleeWeaponHolder = b.meleeHolder;
		p.rangedWeaponHolder = b.rangedHolder;
		p.playerCape = b.cape;
		p.maskHolder = b.maskHolder;
		p.flagHolder = b.flagHolder;
		p.rangedWeapon = b.gun;
		p.arrow = Fill (Obj<SingleplayerExitArrow> ("ExitArrow", b.root.transform));
		p.arrow.gameObject.AddComponent<Animator> ();
		return b.root;
	}

	static GameObject BotPrefab (string name) {
		// Same copy as the player, except the cape goes to botCape and there is no exit arrow.
		// Both Bot and SurvivalBot are built here with the Bot tag.
		Body b = CharacterBody (name, "Bot");
		BotController bot = b.root.AddComponent<BotController> ();
		bot.mesh = b.mesh;
		bot.bodyParts = b.bones;
		bot.dashEffect = b.trails;
		bot.walkingDustParticles = b.dust;
		bot.meleeWeaponHand = b.meleeHand;
		bot.rangedWeaponHand = b.rangedHand;
		bot.meleeWeaponHolder = b.meleeHolder;
		bot.rangedWeaponHolder = b.rangedHolder;
		bot.botCape = b.cape;
		bot.maskHolder = b.maskHolder;
		bot.flagHolder = b.flagHolder;
		bot.rangedWeapon = b.gun;
		return b.root;
	}

	static GameObject RagdollPrefab (string name, bool headless) {
		GameObject go = Prefab (name);
		go.tag = "Ragdoll";
		RagdollController ragdoll = go.AddComponent<RagdollController> ();
		ragdoll.isHeadlessRagdoll = headless;
		ragdoll.mesh = Obj<SkinnedMeshRenderer> ("Mesh", go.transform);
		ragdoll.metarig = Obj ("Metarig", go.transform);
		// The bones are children of Metarig, not the root. A headless ragdoll still gets all
		// eleven bones; only isHeadlessRagdoll differs.
		ragdoll.bodyParts = new GameObject[Bones];
		for (int i = 0; i < Bones; i++) {
			ragdoll.bodyParts [i] = Bone (i, ragdoll.metarig.transform);
		}
		return go;
	}

	static GameObject RagdollHeadPrefab () {
		GameObject go = Prefab ("RagdollHead");
		go.tag = "Ragdoll";
		// The head's mesh, SphereCollider and Rigidbody sit on one object, and its blood is a
		// child particle colored through BloodParticleColor.
		RagdollHeadController head = go.AddComponent<RagdollHeadController> ();
		head.mesh = go.AddComponent<MeshRenderer> ();
		head.colliderComp = go.AddComponent<SphereCollider> ();
		head.rigidbodyComp = go.AddComponent<Rigidbody> ();
		GameObject blood = Obj ("Blood", go.transform);
		blood.AddComponent<ParticleSystem> ();
		blood.AddComponent<ParticleSystemRenderer> ();
		head.particleColor = blood.AddComponent<BloodParticleColor> ();
		return go;
	}

	static GameObject KatanaPrefab () {
		GameObject go = Prefab ("Katana");
		go.tag = "MeleeWeapon";
		go.AddComponent<Animator> ();
		go.AddComponent<Rigidbody> ();
		go.AddComponent<AudioSource> ();
		MeleeWeaponController katana = go.AddComponent<MeleeWeaponController> ();
		katana.weaponType = GameData.MeleeWeaponType.katana;
		katana.bladeMesh = Obj<MeshRenderer> ("Blade", go.transform);
		katana.trComp = Obj<TrailRenderer> ("Trail", go.transform);
		// The first BoxCollider is made a trigger and becomes triggerCollider; the second stays
		// solid as normalCollider.
		BoxCollider trigger = go.AddComponent<BoxCollider> ();
		trigger.isTrigger = true;
		katana.triggerCollider = trigger;
		katana.normalCollider = go.AddComponent<BoxCollider> ();
		katana.weaponHitSound = new AudioClip ();
		katana.weaponKillSound = new AudioClip ();
		katana.weaponThrowSound = new AudioClip ();
		return go;
	}

	static GameObject BulletPrefab (string name, GameData.BulletType type) {
		GameObject go = Prefab (name);
		go.tag = "Bullet";
		go.AddComponent<Rigidbody> ();
		go.AddComponent<SphereCollider> ().isTrigger = true;
		go.AddComponent<MeshRenderer> ();
		BulletController bullet = go.AddComponent<BulletController> ();
		bullet.bulletType = type;
		bullet.bulletHitSound = new AudioClip ();
		bullet.bulletKillSound = new AudioClip ();
		// Only the mine gets a MineBullet with default and active light objects and a light mesh,
		// and only the grenade gets BulletRotateVelocity. The other types carry neither.
		if (type == GameData.BulletType.mine) {
			MineBullet mine = go.AddComponent<MineBullet> ();
			mine.defaultLight = Obj ("DefaultLight", go.transform);
			mine.activeLight = Obj ("ActiveLight", go.transform);
			mine.customColorLightMesh = Obj<MeshRenderer> ("LightMesh", go.transform);
		} else if (type == GameData.BulletType.grenade) {
			go.AddComponent<BulletRotateVelocity> ();
		}
		return go;
	}
}
