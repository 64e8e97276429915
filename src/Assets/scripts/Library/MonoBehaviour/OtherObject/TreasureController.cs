/*
 * Opens a treasure chest an enemy dropped: its money goes into Labyrinth's total, after 0.67 s the
 * chest is thrown toward the money icon, and after 1.42 s it is destroyed. The chest at the end of
 * Labyrinth.itemArray also clears the array and, when gameState is 0, moves on to the next battle
 * zone.
 */
using UnityEngine;
using System.Collections;

//The treasure chest an enemy drops (BriviriaParticleBank.Treasure_Prefab), the money twin of CardController.
public class TreasureController : MonoBehaviour {

    public int money;
    public Animation treasureAnimation;

    public void PickUpItem() {
        treasureAnimation.Play("Treasure_Open");
        Labyrinth.totalGotMoney += money;
        Labyrinth.instance.PickUpMoney();
        StartCoroutine(PlayTreasureAnimation());
        StartCoroutine(WaitPickUpItemAnimation());
    }

    IEnumerator WaitPickUpItemAnimation() {
        yield return new WaitForSeconds(1.4200001f);
        EndPickUpItem();
    }

    public void EndPickUpItem() {
        // Only the array's last item moves the zone on and clears the array; earlier items just
        // destroy themselves.
        if (Labyrinth.itemArray.Count > 0) {
            if (gameObject == Labyrinth.itemArray[Labyrinth.itemArray.Count - 1]) {
                if (RestoreGameplay.gameState == 0)
                    Labyrinth.instance.NextBattleZone();

                Labyrinth.itemArray.Clear();
            }
        }
        Destroy(this.gameObject);
    }

    IEnumerator PlayTreasureAnimation() {
        yield return new WaitForSeconds(0.67f);
        // The target keeps the chest's own z, so the throw moves it only in x and y.
        gameObject.AddComponent<ThrowToPoint>().Init(transform.position, new Vector3(Labyrinth.moneyIconPos.x, Labyrinth.moneyIconPos.y, transform.position.z), 0.75f, -8);
    }
}
