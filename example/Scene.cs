// Scene 0 of the game and its prefabs, built in code: Unity would load them from scene and prefab
// files, which are not written here. Prefabs stay under one inactive holder; art is blank.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Maps each WeaponPublicName to the WeaponBase type added to that weapon's prefab; a data name
    /// not listed here throws KeyNotFoundException in Build.
    /// </summary>
    static readonly Dictionary<string, Type> WeaponClasses = new Dictionary<string, Type>
    {
        ["Pistol"] = typeof(ProjectileWeapon),
        ["TriGun"] = typeof(TriGun),
        ["Rocket Launcher"] = typeof(ProjectileWeapon),
        ["Rabbit Gun"] = typeof(ProjectileWeapon),
        ["Chicken Gun"] = typeof(ProjectileWeapon),
        ["Sword"] = typeof(MeleeWeapon),
        ["Shotgun"] = typeof(ShotgunWeapon),
        ["Claws"] = typeof(MeleeWeapon),
        ["Rifle"] = typeof(HitScanWeapon),
        ["Charge"] = typeof(MeleeChargeWeapon),
    };
    /// <summary>
    /// Weapon ids 0 to 6 are the hero's start weapons and loot weapons; Build gives ids 7, 8 and 9
    /// to the bots.
    /// </summary>
    const int HeroWeaponCount = 7;

    /// <summary>
    /// Order matters: DataManager comes first because the weapon, hero and sound steps read its
    /// data, and the prefabs are built before the pool and spawner entries that point at them.
    /// </summary>
    public static void Build(int index)
    {
        GameObject managers = New("Managers");
        DataManager data = managers.AddComponent<DataManager>();
        GameObject prefabs = New("Prefabs");
        // The holder is inactive, so prefabs built under it never run; their own activeSelf stays
        // true, so copies made by Instantiate come out active unless the caller hides them.
        prefabs.SetActive(false);

        for (int id = 0; id < data.GetWeaponDataAmount(); id++)
        {
            WeaponData weaponData = data.GetWeaponDataWithId(id);
            GameObject weapon = New(weaponData.WeaponPublicName, prefabs);
            // The listed type must derive from WeaponBase, or this cast throws.
            WeaponBase weaponBase = (WeaponBase)weapon.AddComponent(WeaponClasses[weaponData.WeaponPublicName]);
            // The barrel sits 0.5 forward of the weapon's origin, and the muzzle flash under it
            // starts hidden.
            weaponBase.barrelTransform = New("Barrel", weapon, new Vector3(0, 0, 0.5f)).transform;
            weaponBase.muzzleFlash = New("MuzzleFlash", weaponBase.barrelTransform.gameObject);
            weaponBase.muzzleFlash.SetActive(false);
            weaponBase.muzzleFlashDuration = 0.05f;
            // Points the data at the prefab just built, so later code that reads weaponData.prefab
            // gets this object.
            weaponData.prefab = weapon;
        }

        GameObject hero = New("Hero", prefabs);
        hero.layer = LayerMask.NameToLayer("Player");
        hero.tag = "Player";
        hero.AddComponent<CharacterController>();
        PlayerEntity heroEntity = hero.AddComponent<PlayerEntity>();
        PlayerController controller = hero.AddComponent<PlayerController>();
        controller.startWeapons = new List<WeaponData>();
        // The hero starts with the first HeroWeaponCount weapons in id order.
        for (int id = 0; id < HeroWeaponCount; id++)
        {
            controller.startWeapons.Add(data.GetWeaponDataWithId(id));
        }
        Model(hero);
        // The weapon mount is 1 up and 0.3 forward of the hero's origin; bots get the same offset.
        heroEntity.weaponParent = New("WeaponParent", hero, new Vector3(0, 1, 0.3f));

        PoolManager pool = managers.AddComponent<PoolManager>();
        // Every pooled entry takes the prefab's name as its identifier and sits in the "Game"
        // group.
        void Pooled(GameObject prefab, int preSpawnAmount) =>
            pool.poolEntries.Add(new PoolEntry { identifier = prefab.name, prefab = prefab, group = "Game", preSpawnAmount = preSpawnAmount });
        // Builds a projectile prefab tagged "Projectile" with a 0.2-radius sphere collider linked
        // into the component, and pools it with 5 pre-spawned.
        T Projectile<T>(string identifier) where T : Projectile
        {
            GameObject go = New(identifier, prefabs);
            go.tag = "Projectile";
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = 0.2f;
            T projectile = go.AddComponent<T>();
            projectile.projectileSphereCollider = sphere;
            Pooled(go, 5);
            return projectile;
        }
        Projectile<Projectile>("Bullet");
        ExplodingProjectile rocket = Projectile<ExplodingProjectile>("Rocket");
        // These strings are pool identifiers; "Explosion" and "Shockwave" are registered further
        // down, before any projectile can use them at run time.
        rocket.explosionEffect = "Explosion";
        rocket.explosionRadius = 3;
        Projectile<RabbitProjectile>("Rabbit").ShockwavePooledString = "Shockwave";
        ChickenProjectile chicken = Projectile<ChickenProjectile>("Chicken");
        chicken.ExplosionPooledString = "Explosion";
        chicken.ChickenAnimator = New("Model", chicken.gameObject).AddComponent<Animator>();

        // These effects are bare objects with no components, pooled 2 each.
        foreach (string effect in new[] { "Tracer", "BloodSplat", "DrinkBeer", "CoronaDeath", "InstantTransmission", "Nikas", "Sprain", "BulletShell" })
        {
            Pooled(New(effect, prefabs), 2);
        }
        foreach (string effect in new[] { "NukeExplosion", "Explosion" })
        {
            GameObject go = New(effect, prefabs);
            go.AddComponent<Animation>();
            go.AddComponent<csAnimationSpin>();
            go.AddComponent<csDestroyEffect>();
            Pooled(go, 2);
        }
        foreach (string effect in new[] { "Shockwave", "Erase" })
        {
            GameObject go = New(effect, prefabs);
            go.AddComponent<csParticleMove>();
            Pooled(go, 2);
        }
        // The slash's trail child starts hidden, and TurnOnAtStart is given it to show.
        GameObject slash = New("MeleeSlash", prefabs);
        GameObject trail = New("Trail", slash);
        trail.SetActive(false);
        slash.AddComponent<TurnOnAtStart>().ToTurnOn = trail;
        Pooled(slash, 2);

        LevelSpawner spawner = managers.AddComponent<LevelSpawner>();
        // Added in Melee, Ranged, Charger order so that list index equals the EnemyType value
        // LevelSpawner indexes by; each call passes base health and speed, such as 80 and 2.5 for
        // the Charger.
        spawner.enemyDatas.Add(Bot(prefabs, EnemyData.EnemyType.Melee, data.GetWeaponDataWithId(7), 60, 3.5f));
        spawner.enemyDatas.Add(Bot(prefabs, EnemyData.EnemyType.Ranged, data.GetWeaponDataWithId(8), 40, 3f));
        spawner.enemyDatas.Add(Bot(prefabs, EnemyData.EnemyType.Charger, data.GetWeaponDataWithId(9), 80, 2.5f));
        Vector3[] spawnPositions = { new Vector3(10, 0, 10), new Vector3(10, 0, -10), new Vector3(14, 0, 0), new Vector3(-10, 0, -10), new Vector3(-10, 0, 10), new Vector3(-14, 0, 0),
            new Vector3(0, 0, 14), new Vector3(0, 0, -14), new Vector3(18, 0, 8), new Vector3(18, 0, -8), new Vector3(-18, 0, -8), new Vector3(-18, 0, 8) };
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            // Point i gets type i % 3, so i = 0 is Melee at (10, 0, 10), i = 4 is Ranged at (-10,
            // 0, 10) and i = 11 is Charger at (-18, 0, 8); each type gets 4 of the 12 points.
            New("SpawnPoint", null, spawnPositions[i]).AddComponent<SpawnPoint>().enemyType = (EnemyData.EnemyType)(i % 3);
        }

        managers.AddComponent<GameManager>().PlayerPrefab = hero;
        managers.AddComponent<ReferenceManager>();
        managers.AddComponent<ProfileManager>();
        SoundEffectManager sounds = managers.AddComponent<SoundEffectManager>();
        // Registers a clip for each weapon's local and reload sound names; null or empty names are
        // skipped, and a name shared by two weapons is added twice, with Find returning the first.
        for (int id = 0; id < data.GetWeaponDataAmount(); id++)
        {
            WeaponData weaponData = data.GetWeaponDataWithId(id);
            foreach (string sound in new[] { weaponData.LocalSoundEffect, weaponData.ReloadSoundEffect })
            {
                if (!string.IsNullOrEmpty(sound))
                {
                    sounds.soundEffects.Add(new SoundEffect { name = sound, clip = new AudioClip { name = sound } });
                }
            }
        }
        LootTables();

        GameObject floor = New("Floor");
        floor.layer = LayerMask.NameToLayer("Floor");
        BoxCollider floorBox = floor.AddComponent<BoxCollider>();
        // The box spans y from -1 to 0 and x and z from -50 to 50, so its top is at ground height
        // 0 and all spawn points lie on it.
        floorBox.center = new Vector3(0, -0.5f, 0);
        floorBox.size = new Vector3(100, 1, 100);
        New("DefaultLevel");

        MainCamera();

        GameObject slot = New("PlayerSlot", prefabs);
        // The slot holds both the Input System's PlayerInput and the game's own PlayerInput;
        // PlayerInputManager copies it for each joining player.
        slot.AddComponent<UnityEngine.InputSystem.PlayerInput>();
        slot.AddComponent<PlayerInput>();
        GameObject lobby = New("Lobby");
        lobby.AddComponent<LobbyManager>();
        lobby.AddComponent<UnityEngine.InputSystem.PlayerInputManager>().playerPrefab = slot;

        GameObject ui = New("HeroUI");
        HeroUI heroUI = ui.AddComponent<HeroUI>();
        heroUI.startScreen = New("StartScreen", ui);
        heroUI.deadScreen = New("DeadScreen", ui);
        // The start screen begins shown and the dead and loading screens hidden, so status reports
        // "start screen" first.
        heroUI.deadScreen.SetActive(false);
        GameObject loading = New("LoadingScreen", ui);
        loading.SetActive(false);
        heroUI.loadingScreen = loading.AddComponent<LoadingScreen>();
        heroUI.loadingScreen.weaponText = New("WeaponText", loading).AddComponent<TextMeshProUGUI>();
        heroUI.loadingScreen.abilityText = New("AbilityText", loading).AddComponent<TextMeshProUGUI>();
        heroUI.weaponIcon = New("WeaponIcon", ui).AddComponent<Image>();
        heroUI.abilityIcon = New("AbilityIcon", ui).AddComponent<Image>();
    }

    /// <summary>
    /// The parent is set without keeping world position, so localPosition is relative to the
    /// parent; with no parent it is the world position.
    /// </summary>
    static GameObject New(string name, GameObject parent = null, Vector3 localPosition = default)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = localPosition;
        return go;
    }

    /// <summary>
    /// The model is created as the entity's first child, which Bot relies on when it reads
    /// GetChild(0).
    /// </summary>
    static void Model(GameObject entity)
    {
        GameObject model = New("Model", entity);
        model.AddComponent<Animator>();
        model.AddComponent<EntityAnimator>();
    }

    static EnemyData Bot(GameObject prefabs, EnemyData.EnemyType type, WeaponData weapon, float health, float speed)
    {
        // The name comes from the enum value, such as "MeleeBot".
        GameObject bot = New(type + "Bot", prefabs);
        bot.layer = LayerMask.NameToLayer("Enemy");
        bot.tag = "Enemy";
        BoxCollider box = bot.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(1, 2, 1);
        EnemyEntity entity = bot.AddComponent<EnemyEntity>();
        bot.AddComponent<BotController>();
        bot.AddComponent<NavMeshAgent>();
        Model(bot);
        // A 0.3-radius sphere with a rigidbody on the Ragdoll layer, 1 up inside the model.
        GameObject bone = New("Bone", bot.transform.GetChild(0).gameObject, new Vector3(0, 1, 0));
        bone.layer = LayerMask.NameToLayer("Ragdoll");
        bone.AddComponent<Rigidbody>();
        bone.AddComponent<SphereCollider>().radius = 0.3f;
        entity.weaponParent = New("WeaponParent", bot, new Vector3(0, 1, 0.3f));
        EnemyData data = new EnemyData { weaponData = weapon, prefab = bot };
        data.entityStats.health = health;
        data.entityStats.speed = speed;
        return data;
    }

    static void MainCamera()
    {
        GameObject go = New("Main Camera");
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        go.AddComponent<AudioListener>();
        // Yaw 135° lines screen-up with PlayerController's turned and negated stick.
        Vector3 angles = new Vector3(50, 135, 0);
        // Rotating back by 15 units puts the camera 15 behind the origin along its view: forward
        // is about (0.45, -0.77, -0.45), so it sits near (-6.8, 11.5, 6.8) looking at the origin.
        Vector3 offset = Quaternion.Euler(angles) * Vector3.back * 15;
        go.transform.rotation = Quaternion.Euler(angles);
        go.transform.position = offset;
        PlayerCamera playerCamera = go.AddComponent<PlayerCamera>();
        playerCamera.cameraBehaviour = camera;
        // The single Default style uses the same offset and angles, so following starts from the
        // pose set above.
        playerCamera.CameraSettingsDictionary = new CameraSettingDictionary
        {
            [CameraStyle.Default] = new CameraSettings
            {
                followStyle = CameraFollowStyle.Default,
                offsetFromTarget = offset,
                cameraDefaultRotation = angles,
                maximumSpeedPerSecond = 20,
                keepThingsInViewSettings = new KeepThingsInViewSettings(),
            },
        };
        // The "Hit" shake alternates two frames: z +0.5 with field of view 55, then z -0.5 with
        // 65.
        playerCamera.screenShakeDictionary = new ScreenShakeDictionary
        {
            ["Hit"] = new ScreenShakeData { frameData = { new ShakeFrameData { zPos = 0.5f, fov = 55 }, new ShakeFrameData { zPos = -0.5f, fov = 65 } } },
        };
    }

    static void LootTables()
    {
        GameObject go = New("LootManager");
        // The object stays inactive while filled, so LootManager's Awake and OnEnable wait until
        // the lists are set at the end.
        go.SetActive(false);
        LootManager loot = go.AddComponent<LootManager>();
        RoundLootSlots Round(params LootType[] slots)
        {
            // Every round is round 0, and each listed slot gets weight addition 1 and multiplier
            // 1.
            RoundLootSlots round = new RoundLootSlots { Round = 0, LootSlots = new List<LootSlotWeight>() };
            foreach (LootType slot in slots)
            {
                round.LootSlots.Add(new LootSlotWeight { LootTypeToWeigh = slot, WeightAddition = 1, WeightMultiplier = 1 });
            }
            return round;
        }
        List<PossibleLoot> Possible(LootType type, int count)
        {
            List<PossibleLoot> list = new List<PossibleLoot>();
            for (int id = 0; id < count; id++)
            {
                // Items get ids 0 to count-1, each with default weight 1 and no extra chances.
                list.Add(new PossibleLoot { itemIDToGet = id, typeofLoot = type, DefaultLootWeight = 1, LootChances = new List<LootChance>() });
            }
            return list;
        }
        loot.HeroRoundSlots = new List<RoundLootSlots> { Round(LootType.Weapon, LootType.Ability) };
        loot.MonsterRoundSlots = new List<RoundLootSlots> { Round(LootType.BasicMonster, LootType.MonsterWave, LootType.Ability) };
        // Weapon loot covers ids 0 to 6, matching the hero's weapons, and the 3 basic monsters
        // match the 3 enemyDatas entries.
        loot.Weapons = Possible(LootType.Weapon, HeroWeaponCount);
        loot.HeroAbilities = Possible(LootType.Ability, 10);
        loot.MonsterAbilities = Possible(LootType.Ability, 2);
        loot.Monsters = Possible(LootType.BasicMonster, 3);
        loot.MonsterWaves = Possible(LootType.MonsterWave, 2);
        go.SetActive(true);
    }
}
