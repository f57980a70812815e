/*
 * Holds the player's persistent progress and saves it as JSON through DataStore.
 * SerializableDictionary lets dictionaries pass through Unity serialization by copying them into
 * parallel key and value lists. The battery meter is created lazily and writes through to a
 * serialized timestamp, and its limits are refreshed from tweaks whenever the commander level is
 * set, including at the end of Load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SerializableDictionary<K, V> : ISerializationCallbackReceiver {
    public Dictionary<K, V> d = new Dictionary<K, V>();
    public List<K> keys = new List<K>();
    public List<V> values = new List<V>();

    /// <summary>
    /// Unity serializes lists but not dictionaries, so the entries are copied into two parallel
    /// lists just before writing.
    /// </summary>
    public void OnBeforeSerialize()
    {
        keys.Clear();
        values.Clear();
        foreach (var kvp in d)
        {
            keys.Add(kvp.Key);
            values.Add(kvp.Value);
        }
    }

    public void OnAfterDeserialize()
    {
        d = new Dictionary<K, V>();

        // Only the first min(keys, values) pairs are rebuilt. A repeated key makes Dictionary.Add
        // throw.
        for (int i = 0; i != Mathf.Min(keys.Count, values.Count); i++)
            d.Add(keys[i], values[i]);
    }

    public bool Contains(K _k)
    {
        return d.ContainsKey(_k);
    }
    public V this[K _k] { get{ return d[_k]; } set{ d[_k] = value; } }
}

[Serializable]
public class Savegame
{
    [Serializable]
    public class MechInfo
    {
        public Warrior.WarriorModel model;
        public int level;
        public int tier;
    }
    [Serializable]
    public class MechFragments : SerializableDictionary<Warrior.WarriorModel, int> { }

    [Serializable]
    public class MissionCompletedData
    {
        public int stars = 0;
    }
    [Serializable]
    public class MissionCompletesData : SerializableDictionary<string, MissionCompletedData>{}


    public long lifeLastTimeEmpty;
    GasMeter _batteries;
    public GasMeter Batteries
	{
		get
		{
		    if (_batteries == null)
		    {
		        // The Ptr getter and setter make the meter read and write lifeLastTimeEmpty
		        // directly, so its state is saved along with the rest of the fields.
		        _batteries = new GasMeter(
			        new Ptr<long>(() => lifeLastTimeEmpty, (v) => lifeLastTimeEmpty = v),
			        15,
			        10f);
		    }
			return _batteries;
		}
	}


    [SerializeField] int commanderLvl;
    public int CommanderLvl
	{
		get { return commanderLvl; }
		// Changing the level also applies the battery count for that level and the recharge time
		// from tweaks.
		set
		{
			commanderLvl = value;
            var t = WarRobotsBlackboard.Instance.tweaks;
		    Batteries.maxSize = t.GetNumBatteries(commanderLvl);
            Batteries.rechargingSpeed = t.batteriesRechargeTime;
		}
	}



    public int commanderLvlXP;
    public int mechCoins, softCoins, hardCoins;
    public MechFragments mechFragments = new MechFragments();
    public List<MechInfo> mechs = new List<MechInfo>();

    public MissionCompletesData missionCompletesData = new MissionCompletesData();

    /// <summary>
    /// Writing to a temporary file first and then copying it over savegame.json means the real save
    /// is replaced only after a complete write.
    /// </summary>
    public void Save()
    {
        DataStore.Save(this, DataStore.persistentDataPath + "/savegameTmp.json");
        System.IO.File.Copy(DataStore.persistentDataPath + "/savegameTmp.json", DataStore.persistentDataPath + "/savegame.json", true);
    }

    public void Load()
    {
        DataStore.Load<Savegame>(DataStore.persistentDataPath + "/savegame.json", this);

        // A fresh or empty save starts with one Phoenix mech at level 1, tier 1, and commander
        // level 1.
        if(mechs.Count == 0)
        {
            mechs.Add(new Savegame.MechInfo() { model = Warrior.WarriorModel.Phoenix, level = 1, tier = 1 });
        }

        if (commanderLvl == 0)
        {
            commanderLvl = 1;
        }

        CommanderLvl = commanderLvl; // trigger the setter
    }


}
