using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the matching board on the GameController: jewels ObjekatZaPrevlacenje1..N on the bottom
/// row and frames Ram1..RamN in shuffled places above, jewel N sharing its shape with frame N.
/// </summary>
public class PositionAndInstantiate : MonoBehaviour
{
    public GameObject CandyForInstance;
    public GameObject HoleForInstance;
    public Sprite[] CandyShapes;
    public Transform[] CandyPositions;
    public Transform[] HolePositions;

    /// <summary>
    /// Mode 1, 2 and 3 put out 3, 4 and 5 pairs.
    /// </summary>
    public void InstantiateCandiesAndHoles(int mode)
    {
        int count = mode + 2;
        List<Sprite> shapes = CandyShapes.OrderBy(s => Random.Range(0, 1000)).ToList();
        List<Transform> holePositions = HolePositions.Take(count).OrderBy(p => Random.Range(0, 1000)).ToList();

        for (int i = 0; i < count; i++)
        {
            GameObject candy = Instantiate(CandyForInstance, CandyPositions[i].position, Quaternion.identity);
            candy.name = "ObjekatZaPrevlacenje" + (i + 1);
            candy.transform.Find("Candy1(Clone)").GetComponent<SpriteRenderer>().sprite = shapes[i];
            candy.GetComponent<MoveCandy>().SetStartPosition(candy.transform.localPosition);

            GameObject hole = Instantiate(HoleForInstance, holePositions[i].position, Quaternion.identity);
            hole.name = "Ram" + (i + 1);
            hole.GetComponent<SpriteRenderer>().sprite = shapes[i];
        }

        // The drag flags are static, so every new board starts them over.
        MoveCandy.UklapaSe = false;
        MoveCandy.Prva = MoveCandy.Druga = MoveCandy.Treca = MoveCandy.Cetvrta = MoveCandy.Peta = true;
        MoveCandy.Reseno1 = MoveCandy.Reseno2 = MoveCandy.Reseno3 = MoveCandy.Reseno4 = MoveCandy.Reseno5 = false;
    }

    /// <summary>
    /// Clears the solved board and builds the next level.
    /// </summary>
    public void DestroyObjects()
    {
        foreach (GameObject candy in GameObject.FindGameObjectsWithTag("MatchCandy"))
        {
            Destroy(candy);
        }
        foreach (GameObject hole in GameObject.FindGameObjectsWithTag("CandyHole"))
        {
            Destroy(hole);
        }
        MatchTheCandyScript.currentLevel++;
        GetComponent<MatchTheCandyScript>().InstantiateLevel();
    }
}
