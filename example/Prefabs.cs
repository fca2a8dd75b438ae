using System.Linq;
using Battlehub.SplineEditor;
using PopulationEngine;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// The objects the game instantiates: stages, the 33 prop types, visitor, staff, cars, the coin,
    /// the hint row and a sky item. They are built like scene objects, then leave the scene.
    /// </summary>
    sealed class Prefabs
    {
        public readonly GameObject Visitor, Police, Maintenance, CoinAnimation, HintRow, SkyItem;
        public readonly GameObject[] Stages = new GameObject[5], Props = new GameObject[33], Cars = new GameObject[3];

        /// <summary>SaveManager's prefabs, indexed by PlacingObject.objectNumber: the prop types, then the stages.</summary>
        public GameObject[] All { get { return Props.Concat(Stages).ToArray(); } }

        public static readonly int[] FoodTypes = { 1, 2, 3, 25, 26, 27, 13, 28, 29, 30, 31, 32 };
        static readonly string[] Foods = { "Hot Dog", "Burger", "Sub", "Cookie", "Drink", "Beer", "Grilled Cheese", "Gyro", "Chicken Leg", "Carrot Juice", "Yogurt", "Donut" };
        static readonly string[] StageNames = { "BigTop", "Carousel", "Pendulum", "Funhouse", "Comedy" };

        public Prefabs()
        {
            Visitor = BuildVisitor();
            Police = Staff("Police", "NPC_Police", true);
            Maintenance = Staff("Maintenance", "NPC_Maintainence", false);
            CoinAnimation = Obj("CoinAnimation", 0, 0, 0);
            CoinAnimation.AddComponent<SpriteRenderer>();
            CoinAnimation.AddComponent<PlayCoinSprite>();
            HintRow = Obj("HintRow", 0, 0, 0);
            HintRow.AddComponent<Text>();
            HintRow.AddComponent<HintPrefab>();
            SkyItem = Obj("SkyItem", 0, 0, 0);
            SkyItem.AddComponent<ParticleSystem>();
            for (int k = 0; k < 5; k++) Stages[k] = Stage(k);
            for (int type = 0; type < 33; type++) Props[type] = Prop(type);
            for (int k = 0; k < 3; k++) Cars[k] = Car(k);
            foreach (GameObject car in Cars) car.GetComponent<SimpleTraffic>().personToSpawn = Visitor;
            foreach (GameObject root in new[] { Visitor, Police, Maintenance, CoinAnimation, HintRow, SkyItem }.Concat(Stages).Concat(Props).Concat(Cars))
            {
                Fill(PrefabTree(root), null, true, sizes);
                PlayerLoop.MakePrefab(root);
            }
        }

        static GameObject BuildVisitor()
        {
            var v = Obj("Visitor", 0, 0, 0, tag: "PersonNPC");
            var agent = v.AddComponent<NavMeshAgent>();
            agent.speed = 20;
            var rig = v.AddComponent<Rigidbody>();
            var capsule = v.AddComponent<CapsuleCollider>();
            capsule.radius = 1;
            capsule.height = 4;
            capsule.center = new Vector3(0, 2, 0);
            var motor = v.AddComponent<NPCMotor>();
            motor.rig = rig;
            v.AddComponent<NPCWaypoint>();
            var emotion = v.AddComponent<CharacterEmotion>();
            emotion.genderS = new[] { true, false, true };
            v.AddComponent<CharacterEvents>();
            var alert = Child(v, "ProblemAlert", 0, 6, 0, tag: "NPCProblem", active: false);
            Box(alert, 3, 3, 3);
            var issue = alert.AddComponent<NPCIssue>();
            issue.exclamationAlert = alert;
            issue.agent = agent;
            emotion.problemAlert = alert;
            return v;
        }

        static GameObject Staff(string name, string tag, bool police)
        {
            var go = Obj(name, 0, 0, 0, tag: tag);
            go.AddComponent<NavMeshAgent>().speed = 12;
            go.AddComponent<NPCWander>().isPolice = police;
            return go;
        }

        static PlacingObject Placing(GameObject root, int objectNumber, params Vector3[] corners)
        {
            var place = root.AddComponent<PlacingObject>();
            place.objectNumber = objectNumber;
            place.mMask = 1 << TileLayer;
            place.boxColliderSelection = root.GetComponent<BoxCollider>();
            Set(place, "vertexPositions", corners);
            Set(place, "rayCastOn", new bool[corners.Length]);
            Set(place, "tileProps", new TileProperty[corners.Length]);
            place.middleProp = corners.Length / 2;
            return place;
        }

        static GameObject Stage(int k)
        {
            var root = Obj("StageSetParent_" + StageNames[k], 0, 0, 0, layer: MovingLayer);
            Box(root, 30, 10, 30);
            var corners = Enumerable.Range(0, 9).Select(i => new Vector3(10 * (i % 3) - 10, 0, 10 * (i / 3) - 10)).ToArray();
            var place = Placing(root, 33 + k, corners);
            place.isStage = true;
            place.stageName = StageNames[k];
            place.sellValue = StagePrices[k] / 2;
            place.destinationPlace = Child(root, "Destination", 0, 0, 20).transform;
            var info = root.AddComponent<StageInformation>();
            info.stageName = StageNames[k] + " Stage";
            info.audSrc = root.AddComponent<AudioSource>();
            info.AreasToGoTo = Child(root, "Crowd", 0, 0, 25).transform;
            info.bandObject = Child(root, "Band", 0, 6, 0, active: false);
            info.mFireworks = new[] { Child(root, "Fireworks0", -10, 15, 0, active: false), Child(root, "Fireworks1", 10, 15, 0, active: false) };
            foreach (GameObject fw in info.mFireworks) fw.AddComponent<ParticleSystem>();
            info.lightObjects = new[] { Child(root, "Light0", -15, 10, 15, active: false), Child(root, "Light1", 15, 10, 15, active: false) };
            foreach (GameObject light in info.lightObjects) light.AddComponent<LeadLight>().lookAtObject = info.bandObject.transform;
            var marker = Child(root, "RepairMarker", 0, 8, 0, tag: "StageRepair", active: false);
            Box(marker, 10, 4, 10);
            marker.AddComponent<StageRepair>().stageInfo = info;
            info.stageRepairMarker = marker;
            info.repairMainManPosition = Child(root, "RepairPoint", 0, 0, -20).transform;
            return root;
        }

        /// <summary>A queue: where visitors line up, three spots, and the way out.</summary>
        static void Line(GameObject root, System.Action<Transform, Transform[], Transform> set)
        {
            set(Child(root, "LineStart", 0, 0, -15).transform,
                new[] { Child(root, "Spot0", 0, 0, -6).transform, Child(root, "Spot1", 0, 0, -9).transform, Child(root, "Spot2", 0, 0, -12).transform },
                Child(root, "LineExit", 10, 0, -10).transform);
        }

        static GameObject Prop(int type)
        {
            var root = Obj("Prop" + type, 0, 0, 0, layer: MovingLayer);
            Box(root, 8, 4, 8);
            PlacingObject place = type == 18
                ? Placing(root, type, new Vector3(-10, 0, 0), Vector3.zero, new Vector3(10, 0, 0))
                : Placing(root, type, Vector3.zero);
            place.sellValue = PropCosts[type] / 2;
            place.happinessIncreaser = type == 4 || type == 21;
            if (type == 22 || type == 23)
            {
                place.addDestination = true;
                place.randomAddDestination = Child(root, "Wander", 0, 0, -10).transform;
            }
            int food = System.Array.IndexOf(FoodTypes, type);
            if (food >= 0)
            {
                var stand = Child(root, "Stand", 0, 0, 0, tag: "Concessions", layer: VendLayer);
                Box(stand, 9, 6, 9);
                var vend = stand.AddComponent<VendorProperties>();
                vend.title = Foods[food] + " Stand";
                vend.itemNameString = Foods[food];
                vend.vendorNumber = place.vendorNumber = food;
                place.isVendor = true;
                vend.lineSpotsUsed = new bool[3];
                vend.npcsInLine = new NPCWaypoint[3];
                Line(root, (start, spots, exit) => { vend.NPCDestination_Start = start; vend.lineSpots = spots; vend.lineExit = exit; });
            }
            else if (type == 0)
            {
                var toilet = Child(root, "Toilet", 0, 0, 0, tag: "PortoPotty", layer: VendLayer);
                Box(toilet, 9, 6, 9);
                var porto = toilet.AddComponent<PortableToilet>();
                porto.lineSpotsUsed = new bool[3];
                porto.npcsInLine = new NPCWaypoint[3];
                Line(root, (start, spots, exit) => { porto.locations = new[] { start }; porto.lineSpots = spots; porto.lineExit = exit; });
            }
            else if (type == 17)
            {
                var machine = Child(root, "ATM", 0, 0, 0, tag: "ATM", layer: VendLayer);
                Box(machine, 9, 6, 9);
                var atm = machine.AddComponent<ATM_machine>();
                atm.lineSpotsUsed = new bool[3];
                atm.npcsInLine = new NPCWaypoint[3];
                Line(root, (start, spots, exit) => { atm.locations = new[] { start, spots[0] }; atm.lineSpots = spots; atm.lineExit = exit; });
            }
            else if (type == 11 || type == 10 || type == 24)
            {
                var walker = root.AddComponent<LineWalker>();
                walker.lineSpotsUsed = new bool[3];
                walker.npcsInLine = new NPCWaypoint[3];
                Line(root, (start, spots, exit) => { walker.NPCDestination_Start = start; walker.lineSpots = spots; walker.lineExit = exit; });
                if (type == 11)
                {
                    var tent = Child(root, "Tent", 0, 0, 0, tag: "Autograph", layer: VendLayer);
                    Box(tent, 9, 6, 9);
                    var autograph = tent.AddComponent<AutographTent>();
                    autograph.title = "Autograph Tent";
                    autograph.itemNameString = "Autograph";
                }
                else if (type == 10) FerrisWheel(root, walker);
                else Coaster(root, walker);
            }
            else if (type == 16)
            {
                var bin = Child(root, "Dumpster", 0, 0, 0, tag: "Dumpster", layer: VendLayer);
                Box(bin, 9, 6, 9);
                bin.AddComponent<DumpsterFill>();
            }
            else if (type == 18)
            {
                root.GetComponent<BoxCollider>().size = new Vector3(28, 4, 8);
                place.isParkingLot = true;
                place.parkingMask = 1 << ParkingLayer;
                Set(place, "vertexPositionParking", new[] { new Vector3(-10, 0, 0), Vector3.zero, new Vector3(10, 0, 0) });
                Set(place, "rayCastOnParking", new bool[3]);
                var entrance = Child(root, "Entrance", 0, 0, -10, layer: IgnoreRaycast);
                Box(entrance, 10, 10, 10, trigger: true);
                place.parkEntranceCheck = entrance.AddComponent<ParkingLotEntrance>();
                place.rendererObjects = new[] { root.AddComponent<MeshRenderer>() };
                place.parkingLotMatFinished = new Material("ParkingLotFinished");
                Box(Child(root, "Lot", 0, 0, 0, tag: "ParkingLot", layer: VendLayer), 28, 6, 8);
            }
            else if (type == 20)
            {
                place.isCampGround = true;
                place.rendererObjects = new[] { root.AddComponent<MeshRenderer>() };
                place.parkingLotMatFinished = new Material("CampGroundFinished");
            }
            return root;
        }

        static void FerrisWheel(GameObject root, LineWalker walker)
        {
            walker.lineType = "ferriswheel";
            var ferris = root.AddComponent<FerrisWheel>();
            var wheel = Child(root, "Wheel", 0, 10, 0);
            ferris.ferrisWheelObj = wheel.transform;
            var seats = new[] { Child(wheel, "Seat0", 0, -8, 0), Child(wheel, "Seat1", 8, 0, 0), Child(wheel, "Seat2", 0, 8, 0), Child(wheel, "Seat3", -8, 0, 0) };
            ferris.ferrisSpotTransforms = seats.Select(s => s.transform).ToArray();
            ferris.ferrisSpotRigs = seats.Select(s => s.AddComponent<Rigidbody>()).ToArray();
            ferris.ferrisSpots = new FerrisWheel.FerrisSpot[4];
            ferris.exitPosSpot = Child(root, "FerrisExit", 10, 0, -10).transform;
            var cabin = Child(wheel, "Cabin", 0, -8, 0);
            Box(cabin, 1, 1, 1);
            cabin.AddComponent<Rigidbody>().isKinematic = true;
            var stop = cabin.AddComponent<FerrisStop>();
            stop.ferrisScript = ferris;
            stop.canStop = true;
            Box(Child(root, "StopPoint", 0, 2, 0, tag: "StopFerris", layer: IgnoreRaycast), 3, 3, 3, trigger: true);
            Box(Child(root, "RearmPoint", 0, 18, 0, tag: "CanStopFerris", layer: IgnoreRaycast), 3, 3, 3, trigger: true);
        }

        static void Coaster(GameObject root, LineWalker walker)
        {
            walker.lineType = "rollercoaster";
            var coaster = root.AddComponent<RollerCoaster>();
            var car = Child(root, "Car", 0, 2, 0);
            var follow = car.AddComponent<SplineFollow>();
            follow.points = new[] { Child(root, "Track0", 0, 10, 20).transform, Child(root, "Track1", 20, 15, 20).transform, Child(root, "Track2", 20, 2, 0).transform, Child(root, "Track3", 0, 2, 0).transform };
            coaster.coasterFollowScript = follow;
            coaster.walkerScript = walker;
            coaster.coasterSpotTransforms = new[] { Child(car, "Seat0", -1, 1, 0).transform, Child(car, "Seat1", 1, 1, 0).transform };
            coaster.coasterSpotLeave = new[] { Child(root, "Leave0", 8, 0, -8).transform, Child(root, "Leave1", 10, 0, -8).transform };
            coaster.coasterSpots = new RollerCoaster.CoasterSpot[2];
            coaster.exitPosSpot = Child(root, "CoasterExit", 10, 0, -10).transform;
        }

        static GameObject Car(int k)
        {
            var root = Obj("Car" + k, 0, 0, 0);
            var agent = root.AddComponent<NavMeshAgent>();
            agent.speed = 20;
            var rigid = root.AddComponent<Rigidbody>();
            Box(root, 4, 3, 8);
            var car = root.AddComponent<SimpleTraffic>();
            car.agent = agent;
            car.rigid = rigid;
            car.npcSpawnLocation = Child(root, "Door", 5, 0, 0).transform;
            root.AddComponent<TrafficVehicle>();
            return root;
        }
    }
}
