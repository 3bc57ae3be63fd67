/*
 * Builds the base scene in code. Three roots (GameManagers, World and MAINCANVAS) are kept in
 * static fields. The player, the rooms and stagers, the cameras, data, sound, controllers and UI
 * panels are then built under those roots, and the label, bubble and list-line templates are
 * registered through Prefab. Add attaches a component together with name–value pairs for its
 * members, and Set fills one member the same way. Other builders read the static fields and
 * Scene<T>() afterwards, so BuildCore must run before them. The player is built first, as the
 * inline comment says.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    // The scene's main parts, for the other builders.
    static Transform managers;
    /// <summary>
    /// Set by BuildCore; they stay null until it runs, and BuildCutscenes reads world and player.
    /// </summary>
    static Transform world;
    static Transform canvas;
    static GameObject player;

    /// <summary>
    /// The scene's one object of a game class (built so far), inactive ones too.
    /// </summary>
    public static T Scene<T>() where T : Object
    {
        // FindObjectsOfTypeAll includes inactive objects; with several matches the first in the
        // returned array is used, and with none the result is null.
        T[] found = Resources.FindObjectsOfTypeAll<T>();
        return found.Length > 0 ? found[0] : null;
    }

    static void BuildCore()
    {
        managers = Obj("GameManagers").transform;
        world = Obj("World").transform;
        // A null parent makes the canvas a top-level object.
        canvas = UI("MAINCANVAS", null);
        canvas.gameObject.AddComponent<Canvas>();

        // The player, first, so that every Awake finds it by name.
        player = Obj("player", world);
        player.tag = "Player";
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        AudioSource footSteps = player.AddComponent<AudioSource>();
        // Both feet share the player's single AudioSource.
        FootStep leftFoot = Add<FootStep>(Obj("leftFoot", player.transform), ("footStepAudio", footSteps));
        FootStep rightFoot = Add<FootStep>(Obj("rightFoot", player.transform), ("footStepAudio", footSteps));
        leftFoot.gameObject.AddComponent<SphereCollider>();
        rightFoot.gameObject.AddComponent<SphereCollider>();
        // The Animator and Rigidbody were added to the player just above, so GetComponent finds
        // them here.
        SimpleCharacterControl avatarControl = Add<SimpleCharacterControl>(player, ("m_animator", player.GetComponent<Animator>()),
            ("m_rigidBody", player.GetComponent<Rigidbody>()), ("footStepsSource", footSteps), ("leftFootStep", leftFoot), ("rightFootStep", rightFoot));
        // Local offsets from the player: the follow camera sits 2 up and 3 behind, the talk camera
        // 1.7 up and 1 ahead, aimed at 1.6 up.
        Obj("playerCamPos", player.transform).transform.localPosition = new Vector3(0f, 2f, -3f);
        Obj("talkCamPos", player.transform).transform.localPosition = new Vector3(0f, 1.7f, 1f);
        Obj("talkCamLookAt", player.transform).transform.localPosition = new Vector3(0f, 1.6f, 0f);
        Transform avatar = Obj("playerAvatar", player.transform).transform;
        GameObject playerModel = Obj("playerModel", avatar);
        GameObject playerFaceModel = Obj("playerFaceModel", avatar);
        GameObject nearnessArea = Obj("nearnessArea", player.transform);
        // A sphere of radius 2 around the player. Its exclusions list starts empty; BuildCutscenes
        // later adds the cutscene stagers to it.
        nearnessArea.AddComponent<SphereCollider>().radius = 2f;
        Add<NearnessController>(nearnessArea,
            ("interactionTags", new System.Collections.Generic.List<string> { "interactionObject" }),
            ("exclusionsList", new System.Collections.Generic.List<string>()));
        Add<PlayerController>(Obj("PlayerController", managers),
            ("avatarControl", avatarControl), ("playerModel", playerModel), ("playerFaceModel", playerFaceModel), ("maxScore", 100f));

        // Where the sequences place the player.
        Transform positions = Obj("Positions", world).transform;
        Obj("morningStart", positions).transform.position = new Vector3(0f, 0f, 0f);
        Obj("afternoonStart", positions).transform.position = new Vector3(10f, 0f, 0f);
        Obj("visitStart", positions).transform.position = new Vector3(0f, 0f, 20f);

        // The rooms: each one's object, and the beacon that loads it when the player enters.
        RoomsController roomsController = Obj("RoomsController", managers).AddComponent<RoomsController>();
        Transform rooms = Obj("Rooms", world).transform;
        // Rooms are spaced 10 apart along x: hall 0, office 10, kitchen 20, garden 30.
        float x = 0f;
        foreach (string roomName in new[] { "hall", "office", "kitchen", "garden" })
        {
            GameObject room = Obj(roomName, rooms);
            room.transform.position = new Vector3(x, 0f, 0f);
            x += 10f;
            GameObject beacon = Obj("beacon_" + roomName, room.transform);
            beacon.tag = "rooms";
            beacon.AddComponent<BoxCollider>();
            // rooms and roomsGameObjects get one entry per loop pass in the same order, so index i
            // of one list matches index i of the other.
            roomsController.rooms.Add(new Room { roomName = roomName });
            roomsController.roomsGameObjects.Add(room);
        }

        // The stagers: residents and staff, each with the points that talks aim the camera and
        // the bubbles at.
        foreach ((string stagerName, string roomName) in new[] { ("stagerRogerJasper", "hall"), ("stagerMarieNurse", "office"), ("stagerPaulCook", "kitchen"), ("stagerLucieVisitor", "garden") })
        {
            // Find takes a direct child by name, so each stager sits under its room and moves with
            // it, e.g. stagerPaulCook at the kitchen's x of 20.
            GameObject stager = Obj(stagerName, rooms.Find(roomName));
            stager.tag = "stagers";
            stager.AddComponent<Animator>();
            stager.AddComponent<BoxCollider>();
            Add<Stager>(stager, ("stagerName", stagerName));
            Obj("talkCamPos", stager.transform).transform.localPosition = new Vector3(0f, 1.7f, 1.5f);
            Obj("talkCamLookAt", stager.transform).transform.localPosition = new Vector3(0f, 1.6f, 0f);
            Obj("talkBubblePos", stager.transform).transform.localPosition = new Vector3(0f, 2.2f, 0f);
        }

        GameObject cameras = Obj("Cameras", world);
        GameObject mainCamera = Obj("mainCamera", cameras.transform);
        mainCamera.tag = "MainCamera";
        CinemachineVirtualCamera virtualCamera = Obj("cinemachineCamera", cameras.transform).AddComponent<CinemachineVirtualCamera>();
        // The Camera is added to mainCamera inside the argument list, so the controller receives
        // that very component.
        Add<CameraController>(Obj("CameraController", managers),
            ("mainCamera", mainCamera.AddComponent<Camera>()), ("cinemachineCamera", virtualCamera));

        Obj("UIEventManager", managers).AddComponent<UIEventManager>();
        Add<ConfigurationController>(Obj("ConfigurationController", managers), ("languageDatas", Data("language")));
        Add<XMLManager>(Obj("XMLManager", managers),
            ("stagersDatas", Data("stagers")), ("roomsDatas", Data("rooms")), ("talksDatas", Data("talks")),
            ("itemsDatas", Data("items")), ("cutscenesDatas", Data("stereotypeScenes")), ("scenarioDatas", Data("scenario")),
            ("pointsDatas", Data("points")), ("expertsTalksManifestDatas", Data("expertsManifest")));

        // The sound manager plays music at once, and the ambient sound once in game.
        GameObject soundManager = Obj("SoundManager", managers);
        AudioSource music = Obj("music", soundManager.transform).AddComponent<AudioSource>();
        // Resources.Load gives null when nothing exists at that path. The ambient source gets no
        // clip here.
        music.clip = Resources.Load<AudioClip>("Sounds/Music/menuMusic");
        music.loop = true;
        AudioSource ambient = Obj("ambient", soundManager.transform).AddComponent<AudioSource>();
        ambient.loop = true;
        Add<SoundManager>(soundManager, ("sounds", Obj("sounds", soundManager.transform).transform),
            ("ambientSource", ambient), ("musicSource", music),
            ("smartphoneSpeakerSource", Obj("smartphoneSpeaker", soundManager.transform).AddComponent<AudioSource>()),
            ("expertsAudioClipsManifest", new System.Collections.Generic.List<string>()));

        Obj("ScenarioController", managers).AddComponent<ScenarioController>();
        GameObject miniGames = Obj("MiniGamesController", managers);
        miniGames.AddComponent<MiniGamesController>();
        // Every mini-game is active when the scene loads, so that each one runs its Start; the
        // setup of each sequence then keeps only its own.
        foreach (string episode in new[] { "episode1", "episode2" })
        {
            Obj(episode, miniGames.transform);
        }
        // Find("episode1") needs the episode objects built in the loop above, so this order must
        // be kept.
        Obj("morning", miniGames.transform.Find("episode1"));
        Obj("afternoon", miniGames.transform.Find("episode1"));
        Obj("visit", miniGames.transform.Find("episode2"));

        // The stereotypes mini-game is episode 2's, with its talk triggers: its Start at load gives
        // the instance that the nearness area and the labels ask in every sequence.
        Obj("StereotypesMiniGame", miniGames.transform.Find("episode2/visit")).AddComponent<StereotypesMiniGame>();
        foreach (System.Type controller in new[] { typeof(StagersController), typeof(TalksController), typeof(SmartphoneController),
            typeof(CutscenesController), typeof(BackgroundTalksController), typeof(FeedbacksController), typeof(TheaterController),
            typeof(InventoryController), typeof(VirusViewController), typeof(InteractionController), typeof(MainMenuController) })
        {
            // Each controller gets its own object under the managers, named after its type, e.g.
            // "TalksController".
            Obj(controller.Name, managers).AddComponent(controller);
        }

        // The user interface, under the main canvas.
        foreach (System.Type ui in new[] { typeof(MainMenuUI), typeof(BottomDashboardUI), typeof(SequenceGoalUI), typeof(SmartphoneUI),
            typeof(MiniGamesUI), typeof(FeedbackUI), typeof(TalksUI), typeof(CutscenesUI), typeof(TheaterUI), typeof(HelpSlides),
            typeof(InteractionUI), typeof(RoomsUI), typeof(InventoryUI) })
        {
            // Each UI panel is an object under the canvas named after its type, carrying that
            // component.
            UI(ui.Name, canvas).gameObject.AddComponent(ui);
        }
        // A profile holding a Grain setting is given to a volume in the world, and that volume is
        // handed to VirusViewUI.
        PostProcessProfile profile = new PostProcessProfile();
        profile.settings.Add(new Grain());
        PostProcessVolume volume = Obj("postProcessVolume", world).AddComponent<PostProcessVolume>();
        volume.profile = profile;
        Add<VirusViewUI>(UI("VirusViewUI", canvas).gameObject, ("postProcessVolume", volume));
        UI("StagersDebugUI", canvas).gameObject.AddComponent<StagersDebugUI>();

        // The label shown over an interaction object near the player; its button starts the
        // interaction.
        RectTransform poi = UI("POIInteractionUIObject", null);
        POI_InteractionUIObject poiObject = poi.gameObject.AddComponent<POI_InteractionUIObject>();
        foreach (string textName in new[] { "interactionName", "showInfo", "interactionText" })
        {
            Label(poi, textName);
        }
        Label(UI("description", poi), "descriptionText");
        RectTransform pictures = UI("interactionPictures", poi);
        UI("talk", pictures, false);
        UI("miniGame", pictures, false);
        Set(poiObject, "interactionPictures", pictures);
        // ButtonTo builds a child named "button" bound to the object's "Click", and the same
        // button is stored in the object's button member.
        Set(poiObject, "button", ButtonTo(poi, "button", poiObject, "Click"));
        Prefab("UI/POIInteractionUIObject", poiObject);

        // The bubble of one line of a background talk, over the canvas.
        RectTransform talkBubble = UI("cutsceneTalkUIObject", null);
        Label(talkBubble, "stagerName");
        Label(talkBubble, "stagerText");
        // The bubble carries its own AudioSource, added on the same object as CutsceneTalkUI.
        Prefab("UI/cutsceneTalkUIObject", Add<CutsceneTalkUI>(talkBubble.gameObject, ("audioSource", talkBubble.gameObject.AddComponent<AudioSource>())));

        // One line of the stagers' debug list.
        Prefab("UI/stagerUIobject", UI("stagerUIobject", null).gameObject.AddComponent<StagerDebugUIObject>());

        // The screen fade: its animation calls the middle and the end of the fade.
        GameObject fade = UI("screenFading", canvas).gameObject;
        Animator fadeAnimator = fade.AddComponent<Animator>();
        // Both events sit on the "Fade" clip, at times 0.5 and 1. The Animator that carries them
        // is the one handed to ScreenFading below.
        fadeAnimator.AddClipEvent("Fade", 0.5f, "ReachingMidTransition");
        fadeAnimator.AddClipEvent("Fade", 1f, "AnimationEnded");
        Add<ScreenFading>(fade, ("fadeAnimator", fadeAnimator));
    }
}
