// Builds the game's scene in code, as the Unity scene holds it: the managers and their shared
// objects, ten drone slots (connectors and trims), four controller boards, the program cell
// template, the mini-games and the simulator under main._goSimulationGroup. Widgets that only
// one script refers to are created for it by FillWidgets. The host and the tests both use it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Named and Scene are both cleared at the start of Build, so a second build starts from an empty
/// scene and an empty name table.
/// </summary>
public static class SceneBuilder
{
    /// <summary>The scene's named objects (managers, connectors, boards) by name, for the host's paths.</summary>
    public static readonly Dictionary<string, Component> Named = new Dictionary<string, Component>();

    /// <summary>
    /// The popup's items, in this order; Build appends them to DroneList's items.
    /// </summary>
    public static readonly string[] DroneNames = { "CoDrone DIY", "CoDrone MINI", "CoDrone II", "CoDrone", "CoDrone (BT)", "Rokit Drone" };

    /// <summary>Builds a new scene, loads it (Awake) and runs its first frame (Start).</summary>
    public static main Start()
    {
        // Build finishes all wiring before Scene.Load, so the references it sets are already in
        // place when any Awake runs.
        main game = Build();
        Scene.Load();
        Scene.Frame();
        return game;
    }

    public static main Build()
    {
        Scene.Clear();
        Named.Clear();
        // Each Add also registers its component in Named under the object's name, which is how
        // host paths such as main or IOManager find them.
        main game = Add<main>("main");
        GameManager gameManager = Add<GameManager>("GameManager");
        GroupControlManager group = Add<GroupControlManager>("GroupControlManager");
        CoDronSensorManager sensors = Add<CoDronSensorManager>("CoDronSensorManager");
        MiniGameManager miniGame = Add<MiniGameManager>("MiniGameManager");
        ProgramManager program = Add<ProgramManager>("ProgramManager");
        IOManager io = Add<IOManager>("IOManager");
        SimulationManager sim = Add<SimulationManager>("SimulationManager");
        SimulationProgramManager simProgram = Add<SimulationProgramManager>("SimulationProgramManager");

        game._GameManager = gameManager;
        game._GroupControlManager = group;
        game._CoDronSensorManager = sensors;
        game._MiniGameManager = miniGame;
        game._ProgramManager = program;
        game._SimulationManager = sim;
        game._SimulationProgramManager = simProgram;
        game._LockManager = Add<LockManager>("LockManager");
        // Ten slots, named with 1-based suffixes: RobotConnector1 to RobotConnector10, with
        // RobotConnector2_1 and TrimManager1 alongside.
        for (int i = 0; i < 10; i++)
        {
            RobotConnector connector = Add<RobotConnector>("RobotConnector" + (i + 1));
            RobotConnector2 connector2 = Add<RobotConnector2>("RobotConnector2_" + (i + 1));
            // Both connectors of slot i share one port, /dev/ttyUSB0 for slot 1 up to /dev/ttyUSB9
            // for slot 10.
            connector._strDevicePort = connector2._strDevicePort = "/dev/ttyUSB" + i;
            connector2._main = game;
            game._RobotConnector[i] = connector;
            game._RobotConnector2[i] = connector2;
            // Each TrimManager is tied to the RobotConnector of its own slot.
            game._TrimManager[i] = Add<TrimManager>("TrimManager" + (i + 1));
            game._TrimManager[i]._RobotConnector = connector;
        }
        game._UIDroneList = Add<UIPopupList>("DroneList");
        game._UIDroneList.items.AddRange(DroneNames);
        // Change_Drone joins the popup's onChange list, so a popup change made through the host
        // reaches main.
        game._UIDroneList.onChange.Add(game.Change_Drone);

        // Every manager gets the same main; the next lines tie the game, mini-game and sensor
        // managers to slot 1's connectors, index 0.
        gameManager._main = group._main = sensors._main = miniGame._main = program._main = simProgram._main = sim._main = game;
        gameManager._RobotConnector = miniGame._RobotConnector = sensors._RobotConnector0 = game._RobotConnector[0];
        miniGame._RobotConnector2 = sensors._RobotConnector20 = game._RobotConnector2[0];
        gameManager._GroupControlManager = group;
        group._CoDronSensorManager = miniGame._CoDronSensorManager = sensors;
        sensors._MiniGameManager = miniGame;
        io._ProgramManager = program;
        // One cell template is shared by both program managers.
        program._goCellTemp = simProgram._goCellTemp = BuildCellTemplate();

        BuildMiniGame(miniGame);
        BuildSimulator(game, sim, simProgram);
        // FillWidgets runs after the explicit wiring, so it creates objects only for the fields
        // still empty.
        FillWidgets();
        // The template's labels, sprites and language pairs exist only once FillWidgets has
        // created them, so this call must follow it.
        DrawCellTemplate(program._goCellTemp.GetComponent<Each_Cell>());
        // Both grids need _trGrid filled in by FillWidgets; SimulationProgramManager fits in a
        // ProgramManager array, so it derives from ProgramManager.
        foreach (ProgramManager cells in new[] { program, simProgram }) cells._trGrid.gameObject.AddComponent<UIGrid>().cellHeight = 56;
        sensors._scrAltSlide.onChange.Add(sensors.ChangeAltSlide);
        // The three prefabs become assets only after FillWidgets and DrawCellTemplate have given
        // them their children.
        Scene.MakeAsset(program._goCellTemp);
        Scene.MakeAsset(sim._pfBullet);
        Scene.MakeAsset(sim._pfBlackBall);
        PairLanguages(); // once the prefabs are assets: a cell switches its own labels
        return game;
    }

    /// <summary>
    /// The cell is registered in Named as "Cell", with a drag-drop item and a box collider on its
    /// own object.
    /// </summary>
    static GameObject BuildCellTemplate()
    {
        Each_Cell cell = Add<Each_Cell>("Cell");
        cell._UIDragDropItem = cell.gameObject.AddComponent<UIDragDropItem>();
        cell._colCell = cell.gameObject.AddComponent<BoxCollider>();
        return cell.gameObject;
    }

    /// <summary>The cell prefab is an Up cell, pressed, time 0.00; its English labels switch with its Chinese sprites.</summary>
    static void DrawCellTemplate(Each_Cell cell)
    {
        // Arrow sprites are found by public field names starting with "_sprArrow_"; only
        // _sprArrow_U stays enabled.
        foreach (FieldInfo arrow in typeof(Each_Cell).GetFields().Where(f => f.Name.StartsWith("_sprArrow_")))
            ((UISprite)arrow.GetValue(cell)).enabled = arrow.Name == "_sprArrow_U";
        cell._sprCN_ResetYaw.enabled = false;
        cell._lblMoveName.text = "Up";
        cell._sprCN_ArrowName.spriteName = "CN_Up";
        cell.Set_OnOff(true);
        cell.Set_Time(0);
        // _each_Language must be an array of at least three entries; FillWidgets has put an
        // Each_Language in each null slot.
        cell._each_Language[0]._goEnglish = cell._lblMoveName.gameObject;
        cell._each_Language[0]._goChinese = cell._sprCN_ArrowName.gameObject;
        cell._each_Language[1]._goEnglish = cell._lblOnOff.gameObject;
        cell._each_Language[1]._goChinese = cell._sprCN_OnOff.gameObject;
        // The third pair has only a Chinese object, so the ResetYaw sprite has no English
        // counterpart.
        cell._each_Language[2]._goEnglish = null;
        cell._each_Language[2]._goChinese = cell._sprCN_ResetYaw.gameObject;
    }

    static void BuildMiniGame(MiniGameManager miniGame)
    {
        // The mini-game group and its children are not in Named; host paths reach them through
        // MiniGameManager fields such as _goBall.
        miniGame._grpMiniGame = new GameObject("_grpMiniGame");
        miniGame._goBar = Child(miniGame._grpMiniGame, "_goBar");
        // Bar, cube and car each carry a collision script pointing back to the manager, and each
        // gets a box collider at the end of this method.
        miniGame._goBar.AddComponent<MiniGame_BarCol>()._MiniGameManager = miniGame;
        // Ball, wall and car ball become tagged trigger spheres instead.
        miniGame._goBall = Trigger(Child(miniGame._grpMiniGame, "_goBall"), "MiniGameBall");
        miniGame._goCube = Child(miniGame._grpMiniGame, "_goCube");
        miniGame._goCube.AddComponent<MiniGame_CubeCol>()._MiniGameManager = miniGame;
        miniGame._trCube = miniGame._goCube.transform;
        miniGame._goWall = Trigger(Child(miniGame._grpMiniGame, "_goWall"), "MiniGameWall");
        miniGame._trWall = miniGame._goWall.transform;
        miniGame._goCar = Child(miniGame._grpMiniGame, "_goCar");
        miniGame._goCar.AddComponent<MiniGame_CarCol>()._MiniGameManager = miniGame;
        miniGame._trCar = miniGame._goCar.transform;
        miniGame._goCarBall = Trigger(Child(miniGame._grpMiniGame, "_goCarBall"), "MiniGameBall");
        miniGame._trCarBall = miniGame._goCarBall.transform;
        miniGame._trTracePoint = Child(miniGame._goCar, "_trTracePoint").transform;
        // The trace point sits 5 up and 15 back in the car's local space.
        miniGame._trTracePoint.localPosition = new Vector3(0, 5, -15);
        miniGame._goBar.AddComponent<BoxCollider>();
        miniGame._goCube.AddComponent<BoxCollider>();
        miniGame._goCar.AddComponent<BoxCollider>();
    }

    static void BuildSimulator(main game, SimulationManager sim, SimulationProgramManager simProgram)
    {
        GameObject arena = game._goSimulationGroup = new GameObject("_goSimulationGroup");
        arena.transform.localScale = Vector3.one * (1 / 300f); // one arena unit is 1/300 of a world unit
        sim._simulationProgramManager = simProgram;
        // Four simulator connections, each with a board on /dev/ttyACM0 to /dev/ttyACM3, and
        // drones numbered 1 to 4.
        SimulationConnect[] connects = new SimulationConnect[4];
        Each_SimDrone[] drones = new Each_SimDrone[4];
        for (int i = 0; i < 4; i++)
        {
            connects[i] = Add<SimulationConnect>("SimulationConnect_" + (i + 1));
            connects[i]._main = game;
            connects[i]._RobotConnectorBoard = Add<RobotConnectorBoard>("RobotConnectorBoard_" + (i + 1));
            connects[i]._RobotConnectorBoard._strDevicePort = "/dev/ttyACM" + i;
            drones[i] = BuildSimDrone(game, sim, connects[i], arena, i + 1);
        }
        sim._SimulationConnect_1 = connects[0];
        sim._SimulationConnect_2 = connects[1];
        sim._SimulationConnect_3 = connects[2];
        sim._SimulationConnect_4 = connects[3];
        // Board 1 is shared: the simulation manager and main's _RobotConnectorBoard_1 hold the
        // same object.
        sim._RobotConnectorBoard = game._RobotConnectorBoard_1 = connects[0]._RobotConnectorBoard;
        game._RobotConnectorBoard_2 = connects[1]._RobotConnectorBoard;
        game._RobotConnectorBoard_3 = connects[2]._RobotConnectorBoard;
        game._RobotConnectorBoard_4 = connects[3]._RobotConnectorBoard;
        sim._Each_SimDrone1 = drones[0];
        sim._Each_SimDrone2 = drones[1];
        sim._Each_SimDrone3 = drones[2];
        sim._Each_SimDrone4 = drones[3];
        // Only the first simulated drone gets DroneCollision.
        drones[0].gameObject.AddComponent<DroneCollision>()._simulationManager = sim;

        sim._camMainCam1 = Child(arena, "_camMainCam1").AddComponent<Camera>();
        // All arena positions here are in arena units, so (0, 400, -500) is scaled by the arena's
        // 1/300.
        sim._camMainCam1.transform.localPosition = new Vector3(0, 400, -500);
        sim._goTargetBall = Trigger(Child(arena, "_goTargetBall"), "TargetBall");
        sim._trTargetBall = sim._goTargetBall.transform;
        sim._trAutoPositionBall = Child(arena, "_trAutoPositionBall").transform;
        sim._trLookAt = Child(arena, "_trLookAt").transform;
        sim._ballLookAt = Add<BallLookAt>("BallLookAt");
        sim._ballLookAt._trAutoPositionBall = sim._trAutoPositionBall;
        sim._trLandingPoint = Trigger(Child(arena, "_trLandingPoint"), "LandingPoint").transform;
        sim._goYellowBall = Trigger(Child(arena, "_goYellowBall"), "YellowBall");
        sim._trBulletParent = Child(arena, "_trBulletParent").transform;
        sim._goGameObj_1 = Child(arena, "_goGameObj_1");
        sim._goGameObj_2 = Child(arena, "_goGameObj_2");
        sim._goGameObj_3 = Child(arena, "_goGameObj_3");
        for (int i = 0; i < 4; i++)
        {
            // Four of each: game balls tagged GameBall1, numbered objects tagged GameNum1 to
            // GameNum4, and Respawn points tagged Bullet.
            sim._goGameBall1[i] = Trigger(Child(sim._goGameObj_1, "_goGameBall1_" + i), "GameBall1");
            sim._goGameObj2[i] = Trigger(Child(sim._goGameObj_2, "_goGameObj2_" + i), "GameNum" + (i + 1));
            sim._scrRespawn[i] = Trigger(Child(sim._goGameObj_3, "_scrRespawn" + i), "Bullet").AddComponent<Respawn>();
        }
        // Trigger has just added the SphereCollider that GetComponent returns.
        sim._col1A = Trigger(Child(arena, "_col1A"), "Soccer1A").GetComponent<SphereCollider>();
        sim._col1B = Trigger(Child(arena, "_col1B"), "Soccer1B").GetComponent<SphereCollider>();
        sim._col2A = Trigger(Child(arena, "_col2A"), "Soccer2A").GetComponent<SphereCollider>();
        sim._col2B = Trigger(Child(arena, "_col2B"), "Soccer2B").GetComponent<SphereCollider>();
        sim._trBallLuncher = Child(arena, "_trBallLuncher").transform;
        sim._trBallLuncher.localPosition = new Vector3(0, 0, 500);
        // The camera aims only after the launcher is placed at (0, 0, 500), so it faces the
        // launcher's final spot.
        sim._camMainCam1.transform.LookAt(sim._trBallLuncher);
        sim._trFirePoint = Child(sim._trBallLuncher.gameObject, "_trFirePoint").transform;
        // The fire point hangs under the first drone and moves with it.
        sim._trBulletFire = Child(drones[0].gameObject, "_trBulletFire").transform;

        // The bullet and black ball prefabs start as scene objects with trigger spheres; Build
        // turns them into assets afterwards.
        sim._pfBullet = Trigger(new GameObject("Bullet"), "Untagged");
        sim._pfBullet.AddComponent<Bullet>();
        sim._pfBlackBall = Trigger(new GameObject("BlackBall"), "BlackBall");
        sim._pfBlackBall.AddComponent<BlackBall>();
    }

    static Each_SimDrone BuildSimDrone(main game, SimulationManager sim, SimulationConnect connect, GameObject arena, int number)
    {
        Each_SimDrone drone = Add<Each_SimDrone>("SimDrone" + number);
        // With worldPositionStays false, the drone keeps a zero local position inside the scaled
        // arena.
        drone.transform.SetParent(arena.transform, false);
        drone._nDroneNumber = number;
        drone._main = game;
        drone._SimulationManager = sim;
        drone._SimulationConnect = connect;
        drone._trDrone = drone.transform;
        drone._rbDrone = drone.gameObject.AddComponent<Rigidbody>();
        // Drag and angular drag of 10 each and a tiny inertia tensor of 1e-4 on every axis.
        drone._rbDrone.drag = drone._rbDrone.angularDrag = 10;
        drone._rbDrone.inertiaTensor = new Vector3(1e-4f, 1e-4f, 1e-4f);
        drone._colDrone = drone.gameObject.AddComponent<SphereCollider>();
        drone.tag = "Drone";
        // The marker children sit one local unit along up, +x and forward, giving directions in
        // the drone's own space.
        drone._trUp = Child(drone.gameObject, "_trUp").transform;
        drone._trUp.localPosition = Vector3.up;
        // the scene's _trLeft marker sits on the drone's +x side, so RC moves agree with absolute ones
        drone._trLeft = Child(drone.gameObject, "_trLeft").transform;
        drone._trLeft.localPosition = new Vector3(1, 0, 0);
        drone._trForward = Child(drone.gameObject, "_trForward").transform;
        drone._trForward.localPosition = Vector3.forward;
        // _trDroneY0 is a child of the arena, not of the drone, so it stays put while the drone
        // moves.
        drone._trDroneY0 = Child(arena, "_trDroneY0_" + number).transform;
        drone._goSoccerBall = Child(drone.gameObject, "_goSoccerBall");
        return drone;
    }

    static T Add<T>(string name) where T : Component
    {
        T component = new GameObject(name).AddComponent<T>();
        // An existing entry with the same name is overwritten, though its object stays in the
        // scene.
        Named[name] = component;
        return component;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the new child sits at its parent's origin in local space.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Sets the tag and adds a trigger sphere, then returns the same object so calls can chain.
    /// </summary>
    static GameObject Trigger(GameObject go, string tag)
    {
        go.tag = tag;
        go.AddComponent<SphereCollider>().isTrigger = true;
        return go;
    }

    static bool IsWidget(Type t)
    {
        if (t == typeof(GameObject) || t == typeof(Material) || t == typeof(RenderTexture)) return true;
        // Components count as widgets if they are in UnityEngine, named UI... or Auto..., or are
        // Each_Language or Respawn; other scripts, such as the managers, are left for Build to
        // wire.
        return typeof(Component).IsAssignableFrom(t) && (t.Namespace == "UnityEngine" || t.Name.StartsWith("UI")
            || t.Name.StartsWith("Auto") || t == typeof(Each_Language) || t == typeof(Respawn));
    }

    /// <summary>Creates, as a child of its script's object, every widget a script refers to and nothing links yet.</summary>
    static void FillWidgets()
    {
        // Starts with every MonoBehaviour in the scene; widgets created along the way that are
        // scripts join the queue, so their own empty widget fields get filled too.
        Queue<MonoBehaviour> pending = new Queue<MonoBehaviour>(UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>());
        while (pending.Count > 0)
        {
            MonoBehaviour script = pending.Dequeue();
            // Only public instance fields are considered.
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                object value = field.GetValue(script);
                // Only arrays that already exist are filled; each null slot gets a child named
                // after the field and its index, e.g. _each_Language0.
                if (type.IsArray && IsWidget(type.GetElementType()) && value != null)
                {
                    Array items = (Array)value;
                    for (int i = 0; i < items.Length; i++)
                        if (items.GetValue(i) == null) items.SetValue(Widget(type.GetElementType(), script, field.Name + i, pending), i);
                }
                else if (IsWidget(type) && (value == null || (value as UnityEngine.Object) == null))
                {
                    // A destroyed Unity object compares equal to null, so it is replaced as well.
                    field.SetValue(script, Widget(type, script, field.Name, pending));
                }
                else if (value == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // A null List<T> field gets an empty list.
                    field.SetValue(script, Activator.CreateInstance(type));
                }
            }
        }
    }

    /// <summary>Each English label that has a Chinese sprite beside it (_lblX and _sprCN_X) gets an Each_Language.</summary>
    static void PairLanguages()
    {
        // The scripts are listed once before the loop, so the Each_Language objects added inside
        // it are not visited.
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)).Cast<MonoBehaviour>().ToList())
        {
            foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.Name.StartsWith("_sprCN_") && f.FieldType == typeof(UISprite)))
            {
                // "_sprCN_OnOff" looks for "_lblOnOff"; without such a UILabel field the sprite is
                // skipped.
                FieldInfo label = script.GetType().GetField("_lbl" + field.Name.Substring(7));
                if (label == null || label.FieldType != typeof(UILabel)) continue;
                // The pair is named "Language_OnOff" for that example; the same suffix on two
                // scripts overwrites the Named entry but keeps both objects.
                Each_Language language = Add<Each_Language>("Language" + field.Name.Substring(6));
                language._goEnglish = ((UILabel)label.GetValue(script)).gameObject;
                language._goChinese = ((UISprite)field.GetValue(script)).gameObject;
            }
        }
    }

    static object Widget(Type type, MonoBehaviour owner, string name, Queue<MonoBehaviour> pending)
    {
        // Materials and render textures get no GameObject.
        if (type == typeof(Material)) return new Material();
        if (type == typeof(RenderTexture)) return new RenderTexture();
        GameObject go = Child(owner.gameObject, name);
        if (type == typeof(GameObject)) return go;
        // A Transform field gets the new child's own transform instead of an added component.
        if (type == typeof(Transform)) return go.transform;
        Component c = go.AddComponent(type);
        // Script widgets are queued so that FillWidgets fills their fields as well.
        if (c is MonoBehaviour) pending.Enqueue((MonoBehaviour)c);
        return c;
    }
}
