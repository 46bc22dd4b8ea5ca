/*
 * Menu buttons load scenes by build index or quit the app, and a five-page help viewer moves
 * currentPage with two arrow buttons. NextPage and PreviousPage each show the opposite arrow and
 * move one page. PageChecker then clamps the page, hides the arrow at either end and sets the page
 * text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonFunctions : MonoBehaviour
{
    public Text text;

    public GameObject rightArrow;
    public GameObject leftArrow;

    public int currentPage;

    public void PlayButton()
    {
        SceneManager.LoadScene(1);
    }

    public void ContolsButton()
    {
        SceneManager.LoadScene(2);
    }

    public void HelpButton()
    {
        SceneManager.LoadScene(3);
    }

    public void BackButton()
    {
        SceneManager.LoadScene(0);
    }

    public void QuitButton()
    {
        Application.Quit();
    }

    public void NextPage()
    {
        leftArrow.SetActive(true);
        currentPage++;
        PageChecker();
    }

    public void PreviousPage()
    {
        rightArrow.SetActive(true);
        currentPage--;
        PageChecker();
    }

    /// <summary>
    /// Clamps currentPage to 1..5 before showing it, so a press past either end stays on the end
    /// page. For example, page 4 plus Next gives 5, which hides the right arrow; Previous from 5
    /// shows it again and gives 4.
    /// </summary>
    void PageChecker()
    {
        if(currentPage <= 1)
        {
            currentPage = 1;
        }
        else if(currentPage >= 5)
        {
            currentPage = 5;
        }

        if(currentPage == 5)
        {
            rightArrow.SetActive(false);
        }
        if(currentPage == 1)
        {
            leftArrow.SetActive(false);
        }

        switch(currentPage)
        {
            case 1:
                text.text = "( Page 1 ) \nthe players will get the treasures which is the logical operators(or.and.conditional.biconditional) in the chests.";
                break;
            case 2:
                text.text = "( Page 2 ) \nPlayer 1 and player 2 will have to place the operators in the altar.";
                break;
            case 3:
                text.text = "( page 3 ) \nplayers will need to complete the prepositional phrase depending on the english phrase given.";
                break;
            case 4:
                text.text = "( page 4 ) \nthe variables p and o will also be seen at the treasure chests. if one player has a treasure his opponent can kill him to get the trasure.";
                break;
            case 5:
                text.text = "( page 5 ) \nfirst to get 3 points win. goodluck!";
                break;
        }
    }
}
