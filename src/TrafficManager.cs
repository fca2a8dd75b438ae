/*
 * Spawns and restores road traffic and keeps a serializable record for each vehicle.
 * currentTrafficVehicles and trafficObjectTransforms are parallel lists: index i in both is the
 * same car, and TrafficVehicle.num holds that index. SpawnTraffic either seeds random cars along
 * both lanes when no records exist, or rebuilds cars from the records and adds a fresh wave when
 * all of them are parked. StopTraffic writes each live car's state back into its record for the
 * next SpawnTraffic, and parked cars reserve their spot in ParkingLot.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficManager : MonoBehaviour {


    public GameObject[] trafficPrefabs;

    /// <summary>
    /// Saved state of one vehicle: pose, prefab index, lane side, lane point index while moving,
    /// and parking spot while parked.
    /// </summary>
    [System.Serializable]
    public class TrafficVehicleInformation
    {
        public Vector3 position;
        public Vector3 rotation;
        public int trafficCarType;
        public int curPt;
        public bool isParked;
        public bool isLeft;
        public int curSpotTakenParked;//just for trucks, since they can take up two spots
    }

    /// <summary>
    /// Records and transforms must stay index-aligned, since StopTraffic copies transform i into
    /// record i.
    /// </summary>
    public List<TrafficVehicleInformation> currentTrafficVehicles = new List<TrafficVehicleInformation>();
    public List<Transform> trafficObjectTransforms = new List<Transform>();

    [Header("Spawning Locations")]
    public Transform leftSpawnStart;
    public Transform rightSpawnStart;
    public Transform[] leftLanePts;
    public Transform[] rightLanePts;

    public ParkingLot parkingScript;
    

    /// <summary>
    /// Seeds fresh traffic when there are no records, otherwise rebuilds from them; either way it
    /// ends by calling parkingScript.SetLotDensity.
    /// </summary>
    public void SpawnTraffic()
    {
        if (currentTrafficVehicles.Count == 0)
        {
            // Each lane point except the last two may get a car, with chance Random.value > 0.2,
            // about 80%. With 10 left points, i runs 0 to 7 and each car is started with point
            // index i + 1, so 1 to 8; left cars spawn one unit above the point.
            for (int i = 0; i < leftLanePts.Length - 2; i++)
            {
                float r = Random.value;
                if (r > .2f)
                {
                    int carTypeSpawn = Random.Range(0, trafficPrefabs.Length - 1);
                    GameObject spawnVehicle = Instantiate(trafficPrefabs[carTypeSpawn], leftLanePts[i].position + new Vector3(0, 1, 0), leftSpawnStart.rotation);
                    spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(leftSpawnStart, leftLanePts, i + 1, true);
                    trafficObjectTransforms.Add(spawnVehicle.transform);

                    TrafficVehicle thisCar = spawnVehicle.GetComponent<TrafficVehicle>();
                    // num is the car's index in trafficObjectTransforms, which matches its record
                    // because both are appended in the same pass.
                    thisCar.num = trafficObjectTransforms.Count - 1;

                    thisCar.trMan = this;

                    TrafficVehicleInformation newInfo = new TrafficVehicleInformation();
                    newInfo.trafficCarType = carTypeSpawn;
                    newInfo.isLeft = true;

                    currentTrafficVehicles.Add(newInfo);
                }
                

            }
            for (int i = 0; i < rightLanePts.Length - 2; i++)
            {
                float r = Random.value;
                if (r > .2f)
                {
                    int carTypeSpawn = Random.Range(0, trafficPrefabs.Length - 1);
                    // Right-lane cars spawn at the point itself, without the one-unit lift used on
                    // the left.
                    GameObject spawnVehicle = Instantiate(trafficPrefabs[carTypeSpawn], rightLanePts[i].position, rightSpawnStart.rotation);
                    spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(rightSpawnStart, rightLanePts, i + 1, false);
                    trafficObjectTransforms.Add(spawnVehicle.transform);

                    TrafficVehicle thisCar = spawnVehicle.GetComponent<TrafficVehicle>();
                    thisCar.num = trafficObjectTransforms.Count - 1;

                    thisCar.trMan = this;


                    TrafficVehicleInformation newInfo = new TrafficVehicleInformation();
                    newInfo.trafficCarType = carTypeSpawn;
                    newInfo.isLeft = false;
                    currentTrafficVehicles.Add(newInfo);
                }

                

            }
            

        }
        else
        {
            // Checked before any restore: if every saved car is parked, a new random wave is
            // appended after the restored cars.
            bool allParked = true;
            for (int i = 0; i < currentTrafficVehicles.Count; i++)
            {
                if (!currentTrafficVehicles[i].isParked)
                {
                    allParked = false;
                    break;
                    
                }
            }
            //here we instantiate from saved data
            for (int i = 0; i < currentTrafficVehicles.Count; i++)
            {
                Vector3 pos = currentTrafficVehicles[i].position;
                Vector3 rot = currentTrafficVehicles[i].rotation;
                int pt = currentTrafficVehicles[i].curPt;
                int type = currentTrafficVehicles[i].trafficCarType;
                bool parked = currentTrafficVehicles[i].isParked;
                bool left = currentTrafficVehicles[i].isLeft;
                int parkedTaken = currentTrafficVehicles[i].curSpotTakenParked;
                // StopTraffic saved rotation as Euler angles, so it is turned back into a
                // Quaternion here.
                GameObject spawnVehicle = Instantiate(trafficPrefabs[type], pos, Quaternion.Euler(rot));
                TrafficVehicle thisCar = spawnVehicle.GetComponent<TrafficVehicle>();
                // The record index i matches the transform index as long as
                // trafficObjectTransforms starts empty.
                thisCar.num = i;
                thisCar.trMan = this;
                // Moving cars resume on their saved lane side from the saved point index.
                if (!parked)
                {
                    if (left)
                    {
                        spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(leftSpawnStart, leftLanePts, pt, left);
                    }
                    else
                    {
                        spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(rightSpawnStart, rightLanePts, pt, left);
                    }
                    
                    

                }
                else
                {
                    // Parked cars reclaim their saved spot in the lot and are frozen: nav agent
                    // stopped and disabled, rigidbody kinematic.
                    SimpleTraffic thisVehicle = spawnVehicle.GetComponent<SimpleTraffic>();
                    parkingScript.SetSpotTaken(parkedTaken);
                    thisVehicle.agent.isStopped = true;
                    thisVehicle.isParked = true;
                    thisVehicle.rigid.isKinematic = true;
                    thisVehicle.agent.enabled = false;
                    thisCar.SetTrafficParked();
                }
                trafficObjectTransforms.Add(spawnVehicle.transform);

                
            }
            if (allParked)
            {
                for (int i = 0; i < leftLanePts.Length - 2; i++)
                {
                    float r = Random.value;
                    if (r > .2f)
                    {
                        int carTypeSpawn = Random.Range(0, trafficPrefabs.Length - 1);
                        GameObject spawnVehicle = Instantiate(trafficPrefabs[carTypeSpawn], leftLanePts[i].position + new Vector3(0, 1, 0), leftSpawnStart.rotation);
                        spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(leftSpawnStart, leftLanePts, i + 1, true);
                        trafficObjectTransforms.Add(spawnVehicle.transform);

                        TrafficVehicle thisCar = spawnVehicle.GetComponent<TrafficVehicle>();
                        thisCar.num = trafficObjectTransforms.Count - 1;

                        thisCar.trMan = this;

                        TrafficVehicleInformation newInfo = new TrafficVehicleInformation();
                        newInfo.trafficCarType = carTypeSpawn;
                        newInfo.isLeft = true;

                        currentTrafficVehicles.Add(newInfo);
                    }

                }
                for (int i = 0; i < rightLanePts.Length - 2; i++)
                {
                    
                    float r = Random.value;
                    if (r > .2f)
                    {
                        int carTypeSpawn = Random.Range(0, trafficPrefabs.Length - 1);
                        GameObject spawnVehicle = Instantiate(trafficPrefabs[carTypeSpawn], rightLanePts[i].position, rightSpawnStart.rotation);
                        spawnVehicle.GetComponent<SimpleTraffic>().StartVehicle(rightSpawnStart, rightLanePts, i + 1, false);
                        trafficObjectTransforms.Add(spawnVehicle.transform);

                        TrafficVehicle thisCar = spawnVehicle.GetComponent<TrafficVehicle>();
                        thisCar.num = trafficObjectTransforms.Count - 1;

                        thisCar.trMan = this;


                        TrafficVehicleInformation newInfo = new TrafficVehicleInformation();
                        newInfo.trafficCarType = carTypeSpawn;
                        newInfo.isLeft = false;
                        currentTrafficVehicles.Add(newInfo);
                    }

                    
                }
            }
        }
        

        parkingScript.SetLotDensity();
        
        
    }

    /// <summary>
    /// Copies each car's live state into its record by shared index. Moving cars save point index
    /// and lane side, parked cars save their parking spot, and all save position and Euler
    /// rotation. isParked is not written here; TrafficVehicle.SetTrafficParked sets it.
    /// </summary>
    public void StopTraffic()
    {
        for (int i = 0; i < trafficObjectTransforms.Count; i++)
        {
            bool parked = trafficObjectTransforms[i].GetComponent<SimpleTraffic>().isParked;
            if (!parked)
            {
                currentTrafficVehicles[i].curPt = trafficObjectTransforms[i].GetComponent<SimpleTraffic>().curPt;
                currentTrafficVehicles[i].isLeft = trafficObjectTransforms[i].GetComponent<SimpleTraffic>().isLeft;

            }
            else
            {
                currentTrafficVehicles[i].curSpotTakenParked = trafficObjectTransforms[i].GetComponent<SimpleTraffic>().spotParking;
            }
            currentTrafficVehicles[i].position = trafficObjectTransforms[i].position;
            currentTrafficVehicles[i].rotation = trafficObjectTransforms[i].rotation.eulerAngles;

        }
    }
}
