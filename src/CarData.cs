/*
 * Holds one car's price, unlock flag and per-part upgrade tables, serialized by Unity and
 * persisted through ES2. Each part has a current level index into its per-level arrays, and
 * CarCtrl.FixData turns these into driving values. Normal progress is keyed by carName in
 * story.txt, and champion progress by Main's championlevel in cp.txt. Both load methods first
 * write the current values as defaults when no save exists yet, then read every stored key back.
 */
using UnityEngine;


[System.Serializable] 
public class CarData
{
    public string carName = string.Empty;
    
    public int ChampionMoney = 0;
  
    //车的ID
    public int id = 0;
    //车子价格
    public int money = 0;
    //是否解锁
    public bool isUnlock = false;
    //发动机等级
    public bool[] engineLevelUnlock;
    public float[] engineLevelData;
    public int[] engineLevelMoney;
    public string[] engineLevelName;
    public int nowengineLevel = 0;
    //轮胎等级
    public bool[] wheelLevelUnlock;
    public float[] wheelLevelData;
    public int[] wheelLevelMoney;
    public string[] wheelLevelName;
    public int nowwheelLevel = 0;
    //锯子等级
    public bool weaponEquip;
    public bool[] weaponUnlock;
    public int[] weaponLevelMoney;
    public string[] weaponLevelName;
    public int nowweaponLevel = 0;
    //枪械模块
    public bool gunEquip;
    public bool gunUnlock;
    public int[] gunLevelMoney;
    public string gunName;
    public int addGun;
    public int firstGun;
    public int nowgunLevel = 0;
    //金木胎
    public bool boostEquip;
    public bool boostUnlock;
    public int[] boostLevelMoney;
    public string boostName;
    public float addTime;
    public float firstTime;
    public int nowboostLevel = 0;
    //燃料存量

    public int[] gasLevelMoney;
    public string gasName="Fuel";
    public float addgas;
    public float firstgas;
    public int nowgasLevel = 0;

    /// <summary>
    /// Every key is the file name, a tag separator, then carName and the field name, so two cars
    /// with the same carName share one save. Prices, names, id, money and the gun amounts are not
    /// written and keep their serialized values.
    /// </summary>
    public void SaveData()
    {
        ES2.Save(isUnlock, "story.txt?tag=" + carName + "isunlock");
        ES2.Save(engineLevelUnlock, "story.txt?tag=" + carName + "engineLevelUnlock");
        ES2.Save(engineLevelData, "story.txt?tag=" + carName + "engineLevelData");
        ES2.Save(nowengineLevel, "story.txt?tag=" + carName + "nowengineLevel");
        ES2.Save(wheelLevelUnlock, "story.txt?tag=" + carName + "wheelLevelUnlock");
        ES2.Save(wheelLevelData, "story.txt?tag=" + carName + "wheelLevelData");
        ES2.Save(nowwheelLevel, "story.txt?tag=" + carName + "nowwheelLevel");
        ES2.Save(weaponUnlock, "story.txt?tag=" + carName + "weaponUnlock");
        ES2.Save(nowweaponLevel, "story.txt?tag=" + carName + "nowweaponLevel");
        ES2.Save(weaponEquip, "story.txt?tag=" + carName + "weaponEquip");
        ES2.Save(nowgunLevel, "story.txt?tag=" + carName + "nowgunLevel");
        ES2.Save(gunEquip, "story.txt?tag=" + carName + "gunEquip");
        ES2.Save(gunUnlock, "story.txt?tag=" + carName + "gunUnlock");
        ES2.Save(nowboostLevel, "story.txt?tag=" + carName + "nowboostLevel");
        ES2.Save(addTime, "story.txt?tag=" + carName + "addTime");
        ES2.Save(firstTime, "story.txt?tag=" + carName + "firstTime");
        ES2.Save(boostEquip, "story.txt?tag=" + carName + "boostEquip");
        ES2.Save(boostUnlock, "story.txt?tag=" + carName + "boostUnlock");
        ES2.Save(nowgasLevel, "story.txt?tag=" + carName + "nowgasLevel");
        ES2.Save(addgas, "story.txt?tag=" + carName + "addgas");
        ES2.Save(firstgas, "story.txt?tag=" + carName + "firstgas");

    }
    /// <summary>
    /// Only the isunlock key is checked; if it exists, every other key is assumed to be saved too.
    /// A missing save is first filled from the current field values, so a new car loads its
    /// inspector defaults.
    /// </summary>
    public void LoadData()
    {
        if (!ES2.Exists("story.txt?tag=" + carName + "isunlock")) {
            SaveData();
        }
        isUnlock = ES2.Load<bool>("story.txt?tag=" + carName + "isunlock");
        engineLevelUnlock = ES2.LoadArray<bool>("story.txt?tag=" + carName + "engineLevelUnlock");
        engineLevelData = ES2.LoadArray<float>("story.txt?tag=" + carName + "engineLevelData");
        nowengineLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowengineLevel");
        wheelLevelUnlock = ES2.LoadArray<bool>("story.txt?tag=" + carName + "wheelLevelUnlock");
        wheelLevelData = ES2.LoadArray<float>("story.txt?tag=" + carName + "wheelLevelData");
        nowwheelLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowwheelLevel");
        weaponUnlock = ES2.LoadArray<bool>("story.txt?tag=" + carName + "weaponUnlock");
        nowweaponLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowweaponLevel");
        weaponEquip = ES2.Load<bool>("story.txt?tag=" + carName + "weaponEquip");
        nowgunLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowgunLevel");
        gunEquip = ES2.Load<bool>("story.txt?tag=" + carName + "gunEquip");
        gunUnlock = ES2.Load<bool>("story.txt?tag=" + carName + "gunUnlock");
        nowboostLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowboostLevel");
        addTime = ES2.Load<float>("story.txt?tag=" + carName + "addTime");
        firstTime = ES2.Load<float>("story.txt?tag=" + carName + "firstTime");
        boostEquip = ES2.Load<bool>("story.txt?tag=" + carName + "boostEquip");
        boostUnlock = ES2.Load<bool>("story.txt?tag=" + carName + "boostUnlock");
        nowgasLevel = ES2.Load<int>("story.txt?tag=" + carName + "nowgasLevel");
        addgas = ES2.Load<float>("story.txt?tag=" + carName + "addgas");
        firstgas = ES2.Load<float>("story.txt?tag=" + carName + "firstgas");
    
    
    }
    /// <summary>
    /// Keys use Main's championlevel instead of carName, so one champion slot is shared by
    /// whichever car is saved at that level. isUnlock is always stored as true. The level data
    /// arrays and the base and step amounts for boost and fuel are not stored and keep their
    /// in-memory values.
    /// </summary>
    public void CpSaveData()
    {
        ES2.Save(true, "cp.txt?tag=" + Main.GetSingle().championlevel + "isunlock");//冠军赛，默认是解锁的
        ES2.Save(engineLevelUnlock, "cp.txt?tag=" + Main.GetSingle().championlevel + "engineLevelUnlock");
        ES2.Save(nowengineLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowengineLevel");
        ES2.Save(wheelLevelUnlock, "cp.txt?tag=" + Main.GetSingle().championlevel + "wheelLevelUnlock");
        ES2.Save(nowwheelLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowwheelLevel");
        ES2.Save(weaponUnlock, "cp.txt?tag=" + Main.GetSingle().championlevel + "weaponUnlock");
        ES2.Save(nowweaponLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowweaponLevel");
        ES2.Save(weaponEquip, "cp.txt?tag=" + Main.GetSingle().championlevel + "weaponEquip");
        ES2.Save(nowgunLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowgunLevel");
        ES2.Save(gunEquip, "cp.txt?tag=" + Main.GetSingle().championlevel + "gunEquip");
        ES2.Save(gunUnlock, "cp.txt?tag=" + Main.GetSingle().championlevel + "gunUnlock");
        ES2.Save(nowboostLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowboostLevel");
        ES2.Save(boostEquip, "cp.txt?tag=" + Main.GetSingle().championlevel + "boostEquip");
        ES2.Save(boostUnlock, "cp.txt?tag=" + Main.GetSingle().championlevel + "boostUnlock");
        ES2.Save(nowgasLevel, "cp.txt?tag=" + Main.GetSingle().championlevel + "nowgasLevel");

    }
    /// <summary>
    /// Mirrors CpSaveData key for key, so the first load for a champion level writes the current
    /// values, marked as unlocked.
    /// </summary>
    public void CpLoadData()
    {
        if (!ES2.Exists("cp.txt?tag=" + Main.GetSingle().championlevel + "isunlock"))
        {
            CpSaveData();
        }
        isUnlock = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "isunlock");
        engineLevelUnlock = ES2.LoadArray<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "engineLevelUnlock");
        nowengineLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowengineLevel");
        wheelLevelUnlock = ES2.LoadArray<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "wheelLevelUnlock");
        nowwheelLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowwheelLevel");
        weaponUnlock = ES2.LoadArray<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "weaponUnlock");
        nowweaponLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowweaponLevel");
        weaponEquip = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "weaponEquip");
        nowgunLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowgunLevel");
        gunEquip = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "gunEquip");
        gunUnlock = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "gunUnlock");
        nowboostLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowboostLevel");
        boostEquip = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "boostEquip");
        boostUnlock = ES2.Load<bool>("cp.txt?tag=" + Main.GetSingle().championlevel + "boostUnlock");
        nowgasLevel = ES2.Load<int>("cp.txt?tag=" + Main.GetSingle().championlevel + "nowgasLevel");


    }
}
