/*
 * Keeps a population of pooled NPC cars around the player. After Init, a coroutine wakes every
 * respawn_cd seconds. It returns to the pool each spawned car that is beyond the destroy distance
 * and not flagged dontDestroy, then spawns at most one new car if the count is under max_objects.
 * A spawn picks a random point in a ring around the player and raycasts down to find ground. Only
 * ground whose layer matches a BotSet is accepted, and that match sets currentBotSet, which
 * supplies the pool key. Each pooled object is wrapped once in an NPCNode and subscribed once to
 * its CarAI events, which return it to the pool or are re-raised through this class's events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class BotSet
{
    public GameObject objectWithAllowedLayer;
    public string[] keys;

    public int density;
}

public class BotController : MonoBehaviour
{
    /// <summary>
    /// Pairs a pooled object with the pool key it was taken under, so it can be returned under that
    /// key; its CarAI is looked up once in the constructor.
    /// </summary>
    public class NPCNode
    {
        public GameObject obj;
        public string pull_key;
        public bool inited;

        private CarAI npc;

        public NPCNode(GameObject obj, string pull_key)
        {
            this.obj = obj;
            this.pull_key = pull_key;
            npc = obj.GetComponent<CarAI>();
        }

        public Vector3 position
        {
            get
            {
                return obj.transform.position;
            }
        }

        public CarAI NPC
        {
            get
            {
                return npc;
            }
        }
    }

    /// <summary>
    /// Rays start this far above the player and are cast 1500 down, so they reach ground up to 500
    /// below the player's height.
    /// </summary>
    const float _aux_height = 1000f;

    public GameObject[] nodes;

    public float max_spawn_radius;
    public float min_spawn_radius;
    /// <summary>
    /// Compared with squared distances, so a value of 10000 removes cars beyond 100 units.
    /// </summary>
    public float destroy_radius_sqr;

    public int max_objects;
    public float respawn_cd;
    public LayerMask layer_mask;

    public BotSet[] setOfBot;

    MonoPull pull;
    List<NPCNode> objects_spawned;
    /// <summary>
    /// Every node ever created, kept across pool cycles so a reused object is found again instead
    /// of being wrapped and subscribed a second time.
    /// </summary>
    List<NPCNode> all_inited_npc;
    public Transform player;

    /// <summary>
    /// Set as a side effect of AllowedSetOfBots during the position search and read by
    /// GetRndObject, so it matches the ground of the latest spawn point.
    /// </summary>
    BotSet currentBotSet;

    Dictionary<int, BotSet> botSetDictionary;

    public event System.Action<CarAI> OnDeath;
    public event System.Action<CarAI> OnInit;
    public event System.Action<CarAI> OnSpawn;
    public event System.Action<CarAI> OnEated;

    public void Init()
    {
        nodes = GameObject.FindGameObjectsWithTag("Node");
        objects_spawned = new List<NPCNode>();
        all_inited_npc = new List<NPCNode>();
        pull = MonoPull.Instance;
        player = Managers.Game.player.transform;
        // The coroutine first waits respawn_cd, so the dictionary filled on the next line is ready
        // before any spawn reads it.
        StartCoroutine("cr_SpawnCD");
        FillSetOfBotDictitonary();
    }

    void FillSetOfBotDictitonary()
    {
        botSetDictionary = new Dictionary<int, BotSet>();

        foreach (BotSet botSet in setOfBot)
        {
            // Keyed by layer, so Dictionary.Add throws if two sets use objects on the same layer.
            botSetDictionary.Add(botSet.objectWithAllowedLayer.layer, botSet);
        }
    }

    public List<CarAI> GetSpawnedObjects()
    {
        return objects_spawned.Select(i => i.NPC).ToList();
    }

    IEnumerator cr_SpawnCD()
    {
        var wfs = new WaitForSeconds(respawn_cd);
        while (true)
        {
            yield return wfs;

            var i = 0;
            // The index only advances when a node stays, because ReturnInPull removes the current
            // node and shifts the next one into its place.
            while (i < objects_spawned.Count)
            {
                if (Vector3.SqrMagnitude(objects_spawned[i].position - player.position) > destroy_radius_sqr && !objects_spawned[i].NPC.dontDestroy)
                    ReturnInPull(objects_spawned[i]);
                else
                    i++;
            }

            // At most one car is added per tick, so refilling from zero takes max_objects ticks.
            if (objects_spawned.Count < max_objects)
                Spawn();
        }
    }

    void ReturnInPull(NPCNode node)
    {
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);
    }

    void Spawn()
    {
        bool error;
        var pos = GetRndSpawnPosition(out error);
        if (error)
            return;

        // Must come after the position search, which chose currentBotSet.
        var key = GetRndObject();
        var newObj = pull.Pop(key);
        newObj.transform.position = pos;

        var newScript = newObj.GetComponent<CarAI>();

        var handler = all_inited_npc.Find(x => x.obj == newObj);
        // The first use of an object creates its node, subscribes to its events and raises OnInit;
        // later pops reuse the node, so OnInit fires once per object while OnSpawn fires on every
        // spawn.
        if (handler == null)
        {
            handler = new NPCNode(newObj, key);
            all_inited_npc.Add(handler);

            newScript.OnDestroy += OnNPCDestroy;
            newScript.OnDetached += OnNPCDie;
            newScript.OnAttached += OnNPCEaten;

            handler.inited = true;

            if (OnInit != null)
                OnInit(newScript);
        }

        objects_spawned.Add(handler);
        newScript.Init();

        if (OnSpawn != null)
            OnSpawn(newScript);
    }

    public void OnNPCEaten(CarAI sender)
    {
        // A null handler means the car is not currently spawned, for example already returned, and
        // then nothing happens.
        var handler = objects_spawned.Find(x => x.obj == sender.gameObject);
        if (handler == null)
            return;

        ReturnInPull(handler);

        if (OnEated != null)
            OnEated(handler.NPC);
    }

    void OnNPCDestroy(CarAI sender)
    {
        var handler = objects_spawned.Find(x => x.NPC == sender);
        if (handler == null)
            return;

        ReturnInPull(handler);
    }

    public void OnNPCDie(CarAI sender)
    {
        if (OnDeath != null)
            OnDeath(sender);
    }

    /// <summary>
    /// Returns every spawned object by index and empties the list only afterwards, since removing
    /// inside the loop would skip entries.
    /// </summary>
    void Clear()
    {
        for (int i = 0; i < objects_spawned.Count; i++)
        {
            pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
        }

        objects_spawned.Clear();
    }

    Vector3 GetRndSpawnPosition(out bool error)
    {
        error = false;
        Vector2 offset = new Vector2();
        bool inRing = false;
        bool allowedGround = false;
        RaycastHit hit = new RaycastHit();

        // One budget of 100 covers ring rejections and ground misses together: each outer pass
        // resets inRing, so it draws at least one sample and spends at least one count.
        int count = 100;
        while (!allowedGround)
        {
            while (!inRing)
            {
                offset = Random.insideUnitCircle * max_spawn_radius;
                // Points inside the inner circle are rejected; with min 20 and max 50, an offset
                // of (10, 10) has squared length 200, below 400, and is drawn again.
                inRing = offset.x * offset.x + offset.y * offset.y > min_spawn_radius * min_spawn_radius;
                count--;
                if (count <= 0)
                {
                    error = true;
                    print("Err");
                    return Vector3.zero;
                }
            }

            Vector3 origin = new Vector3(offset.x, _aux_height, offset.y) + player.position;
            Ray ray = new Ray(origin, -Vector3.up);
            // A miss leaves hit without a collider, which AllowedSetOfBots rejects.
            Physics.Raycast(ray, out hit, 1500f, layer_mask);
            
            allowedGround = AllowedSetOfBots(hit);
            inRing = false;
        }

        return hit.point;
    }

    bool AllowedSetOfBots(RaycastHit hit)
    {
       
        if (hit.collider == null)
            return false;

        // The first set whose layer equals the hit layer becomes currentBotSet.
        foreach (BotSet set in botSetDictionary.Values)
        {
            if (hit.collider.gameObject.layer == set.objectWithAllowedLayer.layer)
            {
                currentBotSet = botSetDictionary[set.objectWithAllowedLayer.layer];
                return true;
            }
                
        }

        return false;
    }

    string GetRndObject()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length - 1
        // can be picked.
        return currentBotSet.keys[Random.Range(0, currentBotSet.keys.Length)];
    }
}
