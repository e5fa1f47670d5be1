/*
 * Holds the food objects assigned in the inspector and exposes them through static access. On
 * Start it builds a one-entry static table that pairs the first food with gains of 10 stamina and
 * 10 score. GetListFoods returns the same list instance, not a copy.
 */
using UnityEngine;
using System.Collections.Generic;

public class FoodForPlayer : MonoBehaviour {

    public List<GameObject> Foods;

    public static FoodForPlayer Inst;
    public static int NumberFood;


    public struct DataForFood
    {
        public int CountPlusStamina;
        public int CountPlusScore;
        public GameObject ObjectOnScene;

        public DataForFood(int countPlusStamina_, int CountPlusScore_, GameObject objectOnScene_)
        {
            CountPlusStamina = countPlusStamina_;
            CountPlusScore = CountPlusScore_;
            ObjectOnScene = objectOnScene_;
        }
    }



    public static DataForFood[] _ListFoods;
    private void Awake()
    {
        // Every Awake overwrites Inst, so the last instance to wake wins.
        Inst = this;
    }
	void Start () {



        // Foods must hold at least one element or Foods[0] throws, and _ListFoods stays null until
        // Start runs.
        _ListFoods = new DataForFood[]
        {
            new DataForFood(10, 10, Foods[0])
        };
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public List<GameObject> GetListFoods()
	{
		return Foods;
	}
}
