using UnityEngine;

public class SingleplayerObject : MonoBehaviour
{
    public GameObject heartMesh;
    public GameObject coinMesh;

    [HideInInspector]
    public bool isHeartActive;


    /// <summary>
    /// Both meshes are hidden first, so exactly one is visible afterwards.
    /// </summary>
    public void ChooseBonusForPlayer()
    {
        HideMeshes();

        // you can choose to have a heart or coin, this changes based on the players lives

        // with more than 4 lives, the chance of a heart drops from 60% to 20%
        int chanceOfBeingHeart = 0;

        // At 4 lives or fewer a heart comes 60 times in 100; above 4 it drops to 20 in 100.
        if (GameData.singleplayerPlayerLives <= 4)
        {
            chanceOfBeingHeart = 60;
        }
        else
        {
            chanceOfBeingHeart = 20;
        }

        // The int overload returns 0 to 99, so a value under 60 gives 60 of 100 outcomes.
        int randomChoice = Random.Range(0, 100);

        if(randomChoice < chanceOfBeingHeart)
        {
            heartMesh.SetActive(true);
            isHeartActive = true;
        }
        else
        {
            coinMesh.SetActive(true);
            isHeartActive = false;
        }
    }

    public void HideMeshes()
    {
        heartMesh.SetActive(false);
        coinMesh.SetActive(false);
    }
}
