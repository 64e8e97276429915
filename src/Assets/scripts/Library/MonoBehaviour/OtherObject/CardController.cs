/*
 * Drives one dropped card item in the labyrinth. ChangeToIdle picks the card face from a rarity
 * and starts the idle animation. PickUpItem records the card, then runs two timed coroutines: one
 * flies the card toward the counter, and the other removes it. When the last item in
 * Labyrinth.itemArray finishes, the next battle zone starts and that list is cleared. The static
 * instance points at whichever card woke last.
 */
using UnityEngine;
using System.Collections;

public class CardController : MonoBehaviour {

    public Card cardDummy;
    public Animation cardAnimation;
    public GameObject cardBody;
    public Vector3 oPos;

    public static CardController instance;

    public GamePlay gamePlay = GamePlay.getInstance();

    void Awake() {
        oPos = transform.position;
        instance = this;
    }
    public void ChangeToIdle(EnemyInstance enemyInstance) {
        // The mesh samples a 3-by-2 atlas: rarities 1–3 use the top row and 4–6 the bottom row.
        // For rare 5, posID 4 minus specContent 3 gives column 1, so u spans 0.333–0.667 and v
        // spans 0–0.5.
        int posID = (int)enemyInstance.mData.mItem.rare - 1;
        int specContent = 0;
        float specUV = 0;
        if ((int)enemyInstance.mData.mItem.rare > 3) {
            specUV = -0.5f;
            specContent = 3;
        }

        cardBody.GetComponent<MeshFilter>().mesh.uv = new Vector2[] {
            new Vector2 (0.33333334f * (posID - specContent), 0.5f + specUV),
            new Vector2 (0.33333334f * (posID - specContent + 1), 0.5f + specUV),
            new Vector2 (0.33333334f * (posID - specContent), 1 + specUV),
            new Vector2 (0.33333334f * (posID - specContent + 1), 1 + specUV)
        };
        cardDummy = new Card(10);
        cardBody.animation.Play("Card_Idle");
        cardDummy.rare = enemyInstance.mData.mItem.rare;
    }
    /// <summary>
    /// Same face selection as the overload above, but from a raw rarity value, which is also cast
    /// into the dummy card's rarity.
    /// </summary>
    public void ChangeToIdle(int rare) {
        int posID = rare - 1;
        int specContent = 0;
        float specUV = 0;
        if (rare > 3) {
            specUV = -0.5f;
            specContent = 3;
        }

        cardBody.GetComponent<MeshFilter>().mesh.uv = new Vector2[] {
            new Vector2 (0.33333334f * (posID - specContent), 0.5f + specUV),
            new Vector2 (0.33333334f * (posID - specContent + 1), 0.5f + specUV),
            new Vector2 (0.33333334f * (posID - specContent), 1 + specUV),
            new Vector2 (0.33333334f * (posID - specContent + 1), 1 + specUV)
        };
        cardDummy = new Card(10);
        cardBody.animation.Play("Card_Idle");
        cardDummy.rare = (Monster.RareType)rare;
    }
    public void ChangeToEnd() {
        cardBody.animation.Play("Card_Destory");
    }
    /// <summary>
    /// This call starts the destroy animation, the throw at 0.67 s and the cleanup at 1.42 s. The
    /// card is counted as collected at once, before any of them finish.
    /// </summary>
    public void PickUpItem() {
        ChangeToEnd();
        Labyrinth.totalGotCard.Add(cardDummy);
        StartCoroutine(PlayCardAnimation());
        StartCoroutine(WaitPickUpItemAnimation());
    }

    IEnumerator WaitPickUpItemAnimation() {
        yield return new WaitForSeconds(1.4200001f);
        EndPickUpItem();
    }

    public void EndPickUpItem() {
        if (Labyrinth.itemArray.Count > 0) {
            if (gameObject == Labyrinth.itemArray[Labyrinth.itemArray.Count - 1]) {
                if (RestoreGameplay.gameState == 0)
                    Labyrinth.instance.NextBattleZone();

                Labyrinth.itemArray.Clear();
            }
        }
        Destroy(this.gameObject);
        Labyrinth.totalGotItem++;
        Labyrinth.itemAmount_JText.text = "" + Labyrinth.totalGotItem;
    }

    IEnumerator PlayCardAnimation() {
        yield return new WaitForSeconds(0.67f);
        PlayAudio();
        gameObject.AddComponent<ThrowToPoint>().Init(transform.position, new Vector3(Labyrinth.cardItemFinalPos.x + 0.05f, Labyrinth.cardItemFinalPos.y + 0.1f, transform.position.z), 0.75f, -8);
    }

    public void PlayAudio() {
        AudioController.PlayAudio(Sound1.instance.pickUpCard);
    }
}
