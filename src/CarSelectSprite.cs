/*
 * Shows the optional parts on a car's display model. It puts one sprite on every wheel and turns
 * the saw, nitro and gun objects on or off.
 */
using UnityEngine;

public class CarSelectSprite : MonoBehaviour
{

    public CarData cardata;

    public tk2dSprite[] wheels;

    public GameObject[] saws;

    public GameObject nos;

    public GameObject gun;

    public void Init()
    {

    }

    public void SetWheel(string wheel)
    {
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i].SetSprite(wheel);
        }
    }


    /// <summary>
    /// Only the sign of index matters here: zero or more shows every saw, and a negative value
    /// hides them all.
    /// </summary>
    public void SetWeapon(int index)
    {
        if (index >= 0)
        {
            for (int i = 0; i < saws.Length; i++)
            {
                saws[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < saws.Length; i++)
            {
                saws[i].SetActive(false);
            }
        }
    }


    public void SetGun(bool use)
    {
        gun.SetActive(use);
    }

    public void SetBoost(bool use)
    {
        nos.SetActive(use);
    }

}
