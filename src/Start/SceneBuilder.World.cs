using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildWorld()
    {
        Transform rooms = world.Find("Rooms");

        // The stagers: a routine or a posture each, a face that blinks and talks, and virus
        // particles (played for the contaminated ones, as stagers.xml says).
        foreach ((string stagerName, StagerRoutines routine, bool sitted, Gender gender) in new[] {
            ("stagerRogerJasper", StagerRoutines.none, true, Gender.male), ("stagerMarieNurse", StagerRoutines.workingOnComputer, false, Gender.female),
            ("stagerPaulCook", StagerRoutines.talking, false, Gender.male), ("stagerLucieVisitor", StagerRoutines.none, false, Gender.female) })
        {
            Stager stager = GameObject.Find(stagerName).GetComponent<Stager>();
            Transform face = Obj("face", stager.transform).transform;
            Add<FaceSwapper>(stager.gameObject, ("stagerEyes", Obj("eyes", face)), ("stagerClosedEyes", Obj("closedEyes", face)),
                ("stagerMouth", Obj("mouth", face)), ("stagerClosedMouth", Obj("closedMouth", face)), ("userBlinkingTime", 0.2f));
            Set(stager, "routine", routine);
            Set(stager, "isSitted", sitted);
            Set(stager, "isOld", sitted);
            Set(stager, "stagerGender", gender);
            Set(stager, "renderer", Obj("body", stager.transform).AddComponent<SkinnedMeshRenderer>());
            Set(stager, "particles", new List<ParticleSystem> { Obj("virus_" + stagerName, stager.transform).AddComponent<ParticleSystem>() });
        }

        // The visitor walks the garden's path in a loop; its animator moves it where the agent goes.
        GameObject visitor = GameObject.Find("stagerLucieVisitor");
        List<Transform> walkingPoints = new List<Transform>();
        foreach (Vector3 point in new[] { new Vector3(2f, 0f, 0f), new Vector3(2f, 0f, 3f), new Vector3(0f, 0f, 3f) })
        {
            walkingPoints.Add(Obj("walkingPoint" + (walkingPoints.Count + 1), rooms.Find("garden")).transform);
            walkingPoints[walkingPoints.Count - 1].localPosition = point;
        }
        Add<NavMeshAgent>(visitor, ("speed", 1f), ("stoppingDistance", 0.1f));
        Add<LocomotionSimpleAgent>(visitor, ("agentModel", visitor.transform.Find("body").gameObject));
        Add<WalkingStagerRoutine>(visitor, ("walkingPoints", walkingPoints));

        // The stagers' debug list (LeftShift+S): one line per stager that AddStager registers.
        StagersDebugUI stagersDebugUI = Scene<StagersDebugUI>();
        RectTransform stagerDebugUIPanel = UI("stagerDebugUIPanel", stagersDebugUI.transform);
        stagersDebugUI.stagerDebugUIPanel = stagerDebugUIPanel;
        stagersDebugUI.scrollViewContent = UI("scrollViewContent", UI("scrollView", stagerDebugUIPanel));
        stagersDebugUI.stagerController = Scene<StagersController>();
        Scene<StagersController>().stagersDebugUI = stagersDebugUI;

        // The virus view: its toggle button (localised label, colour swapped on hover, glowing
        // halo), the demo warning, and the signs it shows; the last one cannot be detected.
        VirusViewUI virusViewUI = Scene<VirusViewUI>();
        RectTransform virusViewPanel = UI("virusViewPanel", virusViewUI.transform, false);
        Button virusViewButton = ButtonTo(virusViewPanel, "virusViewButton", virusViewUI, "ToggleVirusView");
        Text virusViewText = Label(virusViewButton.transform, "virusViewText", "virusView_button");
        virusViewText.gameObject.AddComponent<LocaliseMe>();
        Add<TextColorSwapper>(virusViewButton.gameObject, ("textToSwap", virusViewText),
            ("baseColor", new Color(0.1f, 0.1f, 0.1f)), ("overColor", new Color(1f, 0.5f, 0f)));
        Add<UIGlowingColor>(UI("glow", virusViewButton.transform).gameObject.AddComponent<Image>().gameObject, ("speed", 0.3f));
        RectTransform demoWarningUI = UI("demoWarningUI", virusViewPanel, false);
        Label(demoWarningUI, "demoWarningText", "virusView_demoWarning").gameObject.AddComponent<LocaliseMe>();
        Set(virusViewUI, "virusViewPanel", virusViewPanel);
        Set(virusViewUI, "demoWarningUI", demoWarningUI);
        Set(virusViewUI, "virusViewController", Scene<VirusViewController>());
        Set(Scene<VirusViewController>(), "stagersController", Scene<StagersController>());
        foreach ((string signName, string roomName, bool detectable) in new[] {
            ("virusSign_handrail", "hall", true), ("virusSign_doorHandle", "office", true), ("virusSign_tray", "kitchen", false) })
        {
            GameObject sign = Obj(signName, rooms.Find(roomName));
            sign.tag = "virusSigns";
            sign.transform.localPosition = new Vector3(2f, 1f, 2f);
            sign.AddComponent<VirusSign>().detectable = detectable;
            // The sign's picture always faces the player.
            sign.AddComponent<Billboard>();
        }

        // The seven bonus signs that the count is out of, in episode 1's rooms: entered near the
        // player, they show a button over them while the view is on; its count goes up when clicked.
        RectTransform virusSignsUI = UI("virusSignButtons", canvas);
        RectTransform virusSignButton = UI("virusSignButton", null);
        virusSignButton.gameObject.AddComponent<Image>();
        virusSignButton.gameObject.AddComponent<Animator>();
        Label(virusSignButton, "countText");
        Prefab("UI/virusSignButton", virusSignButton.gameObject.AddComponent<Button>());
        foreach ((string bonusName, string roomName, Vector3 position) in new[] {
            ("hall", "hall", new Vector3(-2f, 1f, 3f)), ("hallLift", "hall", new Vector3(3f, 1f, -2f)), ("hallReception", "hall", new Vector3(-3f, 1f, -3f)),
            ("office", "office", new Vector3(-2f, 1f, 3f)), ("officeDesk", "office", new Vector3(2f, 1f, -2f)),
            ("kitchenSink", "kitchen", new Vector3(-2f, 1f, 3f)), ("kitchenTable", "kitchen", new Vector3(2f, 1f, -2f)) })
        {
            GameObject bonus = Obj("virusBonus_" + bonusName, rooms.Find(roomName));
            bonus.tag = "virusSignBonusPoints";
            bonus.transform.localPosition = position;
            bonus.AddComponent<BoxCollider>();
            Add<VirusViewBonusPoints>(bonus, ("virusSignsUI", virusSignsUI));
            // Its model spins on itself.
            Add<SelfRotation>(Obj("model", bonus.transform), ("speed", 90));
        }

        // The inventory: a panel listing the items stored, one line each.
        InventoryUI inventoryUI = Scene<InventoryUI>();
        inventoryUI.inventoryUIPanel = UI("inventoryUIPanel", inventoryUI.transform);
        Label(inventoryUI.inventoryUIPanel, "inventoryTitle", "inventory_title").gameObject.AddComponent<LocaliseMe>();
        inventoryUI.scrollViewContent = UI("scrollViewContent", UI("scrollView", inventoryUI.inventoryUIPanel));
        RectTransform itemUI = UI("itemUI_Panel", null);
        Label(itemUI, "itemName");
        Prefab("UI/itemUI_Panel", itemUI.gameObject.AddComponent<ItemUI>());

        // The feet step on the ground; the hall's entrance door swings shut as the game starts; a
        // light follows the player; a toy boat sails the garden's pond with the axes.
        player.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Player/footStep");
        GameObject ground = Obj("ground", world);
        ground.tag = "ground";
        ground.AddComponent<BoxCollider>();
        Add<CinematicRotation>(Obj("entranceDoor", rooms.Find("hall")), ("delay", 1f), ("speed", 90f));
        Add<StickTo>(Obj("playerLight", world), ("target", player.transform));
        GameObject toyBoat = Obj("toyBoat", rooms.Find("garden"));
        Add<ShipController>(toyBoat, ("speed", 2f), ("tilt", 10f), ("shipRigidBody", toyBoat.AddComponent<Rigidbody>()),
            ("boundary", new Boundary { xMin = 27f, xMax = 33f, zMin = 5f, zMax = 8f }));
        toyBoat.transform.position = new Vector3(30f, 0f, 6f);

        // The correction mini-games send their start and end animation names to their own object:
        // one module per name, playing it on the animator of the game's object in the room.
        foreach (MiniGame miniGame in new MiniGame[] { Scene<LookAndCheckMiniGame>(), Scene<MultipleSelectionsMiniGame>() })
        {
            Animator animator = miniGame.miniGamePositionForPath.gameObject.AddComponent<Animator>();
            foreach (string field in new[] { "startAnimationName", "endAnimationName" })
            {
                Add<AnimationModule>(miniGame.gameObject, ("animator", animator), ("animationName", Get(miniGame, field)));
            }
        }
    }
}
