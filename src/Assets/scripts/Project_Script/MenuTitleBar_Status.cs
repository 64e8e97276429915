/*
 * Fills a status title bar with a card's name and "ID." followed by its monster id, hides the main
 * title, and shows the first numStars star objects.
 */
using UnityEngine;
using Alrilin.Util;

public class MenuTitleBar_Status : MenuTitleBar {
    public tk2dTextMesh textMonsterName;
    public tk2dTextMesh textMonsterID;
    public GameObject[] stars;

    public void setCard(Card card){
        mainTitle.gameObject.SetActive(false);
        
        textMonsterName.text = card.name;
        textMonsterName.Commit();
        string num = "ID." + card.monsterId.ToString() ;
        textMonsterID.text = num ;
        textMonsterID.Commit();
    }

    public void setStars(int numStars){
        for(int i = 0; i < stars.Length; i++){
            // A numStars above stars.Length shows every star; zero or a negative value hides them
            // all.
            if(i < numStars){
                stars[i].SetActive(true);
            }
            else {
                stars[i].SetActive(false);
            }
        }
    }
}
