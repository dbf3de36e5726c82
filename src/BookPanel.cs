using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This panel used for holding the display interface.Ids switches pages for LIST and GRID and handles transitions
/// </summary>
public class BookPanel : MonoBehaviour
{
    public RectTransform booksList;
    public RectTransform booksGrid;
    public RectTransform pageNumberpanel;

    public Image listViewFrontPage;
    public Image gridUnselect;
    public Image listUnselect;

    public Button nextButton;
    public Button backButton;

    public Text title;

    public Sprite comingSoon;   //SPrite to be shown when the stroy is LOCKED

    public Material grayScaleMaterial;

    public Image[] gridViewFrontButtons;
    /// <summary>
    /// Despite the comment above, this array's length is taken as the story count: it bounds the
    /// filled grid slots and sets the last LIST page.
    /// </summary>
    public Sprite[] frontPages;             //Spashscreen Images
    public Sprite[] gridViewFrontPages;

    public Button[] pageNumbers;

    private viewType view;
    /// <summary>
    /// Grid pages step by gridViewFrontButtons.Length stories, LIST pages by one story.
    /// </summary>
    private int seekCount;  //No of next or back pressed .used for book display screen magnagement in both LIST and GRID
    private int totPages;
    private int listSeek;   //used to hold the previous value of SeekCount for LIST view
    private int gridSeek;   //used to hold the previous value of SeekCount for GRID view

    public void Init()
    {
        // Starts on the first story in LIST view; gridSeek and listSeek keep their previous
        // values.
        seekCount = 0;
        view = viewType.LIST;
        setStoryPages();
    }

    //closes the book panel.
    public void ClosePanel()
    {
        SoundManager.INSTANCE.StopPause();
        Disable();
    }

    /// <summary>
    /// Callback when close button of the BooKPanel is pressed
    /// Opens the exit panel
    /// </summary>
    public void OnClose()
    {
        SoundManager.INSTANCE.PlaySelection();
        GameManager.INSTANCE.exitPanel.Enable();

    }

    /// <summary>
    /// Callback when setting button of the BooKPanel is pressed
    /// Opens the Setting panel
    /// </summary>
    public void OnSettings()
    {
        SoundManager.INSTANCE.PlaySelection();
        GameManager.INSTANCE.settingPanel.Init();
        GameManager.INSTANCE.settingPanel.Enable();
    }

    /// <summary>
    /// Call back when next button is pressed
    /// Updates the book information for the next set from data manager and display on screen
    /// </summary>
    public void OnNext()
    {
        SoundManager.INSTANCE.PlayPageTurn();
        seekCount++;
        setStoryPages();
    }

    /// <summary>
    /// Call back function when back button is pressed
    /// Updates the book information for the previous set from data manager and display on screen
    /// </summary>
    public void OnBack()
    {
        SoundManager.INSTANCE.PlayPageTurn();
        seekCount--;
        setStoryPages();
    }

    /// <summary>
    /// Sets the stories for display depnding on view.if view is GRID the (seek*8) count stories from index 0 to SHOWN to screen
    /// if view is LIST the (seek) count stories from index 0 to SHOWN to screen
    /// </summary>
    public void setStoryPages()
    {

        // Number of slots per grid page; every grid index calculation below depends on it.
        int count = gridViewFrontButtons.Length;

        switch (view)
        {
            case viewType.GRID:
                title.text = "Stories";

                // Walks the story indices of grid page seekCount; with 8 buttons, page 1 covers
                // stories 8 to 15.
                for (int i = (seekCount * count); i < (seekCount * count) + count; i++)      // count factor is beacuse of 8 stries
                {
                    // Equals i % count only when count is a power of two; with 8 buttons, i = 13
                    // gives slot 5.
                    int index = i & (count - 1);
                    Image buttonPic = gridViewFrontButtons[index];
                    StoryStatus storyStatus = buttonPic.GetComponent<StoryStatus>();

                    // Remembered so that OnGrid can restore this page and OnBookClickGrid can map
                    // a slot back to a story index.
                    gridSeek = seekCount;

                    // Slots past the story count get the comingSoon sprite and a non-interactable
                    // button.
                    if (i < this.frontPages.Length)
                    {
                        string tempName = DataManager.INSTANCE.STORIES.stories[i].name;
                        buttonPic.sprite = DataManager.INSTANCE.GRID_SPRITE[tempName];
                        buttonPic.GetComponent<StoryStatus>().DisableAll();

                        // Three stories share one storySet entry (story 7 reads set 2). A set
                        // whose locked flag is false is drawn grayscale with the lock badge.
                        if (!DataManager.INSTANCE.STORY_CONFIG.storySet[i / 3].locked)
                        {
                            buttonPic.material = grayScaleMaterial;
                            storyStatus.EnableLock();
                        }
                        else
                        {
                            buttonPic.material = null;
                            if ((DataManager.INSTANCE.CheckStoryFlag(tempName)))
                            {
                                storyStatus.EnableComplete();
                            }
                        }
                        // The clickable Button sits two levels above the image in the hierarchy.
                        buttonPic.transform.parent.parent.GetComponent<Button>().interactable = true;
                    }
                    else
                    {
                        storyStatus.DisableAll();
                        buttonPic.sprite = comingSoon;
                        buttonPic.transform.parent.parent.GetComponent<Button>().interactable = false;
                    }
                }
                // Dividing the last story index by 8 gives the last grid page index next can reach;
                // 20 or 24 front pages give 2.
                totPages = (this.frontPages.Length - 1) >> 3;

                // Grid view always plays the splash expression, whatever stories are shown.
                AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.spalsh.text);
                break;
            case viewType.LIST:
                // The title string is used as a key for LIST_SPRITE and CheckStoryFlag, and
                // lower-cased for the expression match below.
                title.text = DataManager.INSTANCE.GetCustomStoryName(seekCount);

                listViewFrontPage.overrideSprite = DataManager.INSTANCE.LIST_SPRITE[title.text];
                listViewFrontPage.GetComponent<StoryStatus>().DisableAll();
                if (!DataManager.INSTANCE.STORY_CONFIG.storySet[seekCount / 3].locked)
                {

                    listViewFrontPage.material = grayScaleMaterial;
                    // Stories in a set with a false locked flag play the lockedStory expression
                    // instead of their own.
                    AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.lockedStory.text);
                    listViewFrontPage.GetComponent<StoryStatus>().EnableLock();
                }
                else
                {

                    if ((DataManager.INSTANCE.CheckStoryFlag(title.text)))
                    {
                        listViewFrontPage.GetComponent<StoryStatus>().EnableComplete();
                    }

                    listViewFrontPage.material = null;

                    // Matching is on the lower-cased title. A title not listed here only logs and
                    // plays no expression.
                    switch (title.text.ToLower())
                    {
                        case "summer madness": AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.summerMadness.text);
                            break;
                        case "the donkey and the cotton":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.donkey.text);
                            break;
                        case "the story of king midas":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.midas.text);
                            break;
                        case "cooking the khichdi":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.khichdi.text);
                            break;
                        case "3 runners":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.threeRunner.text);
                            break;
                        case "17 camels and 3 sons":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.threeSons.text);
                            break;
                        case "look before you leap":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.fox.text);
                            break;
                        case "the little scared turtle":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.turtle.text);
                            break;
                        case "the squirrel and the parrot":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.parrot.text);
                            break;
                        case "the cunning fox and the clever stork":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.stork.text);
                            break;
                        case "the secret of work":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.work.text);
                            break;
                        case "the fairy and the frog":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.fairy.text);
                            break;
                        case "ancient greece":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.greece.text);
                            break;
                        case "seven ancient wonders of the world":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.wonders.text);
                            break;
                        case "hansel & gretel":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.hanselGretle.text);
                            break;
                        case "jack & the beanstalk":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.jack.text);
                            break;
                        case "the train ride":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.train.text);
                            break;
                        case "the boy who cried wolf":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.wolf.text);
                            break;
                        case "half the reward":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.halfReward.text);
                            break;
                        case "the hare & the tortoise":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.hareTortoise.text);
                            break;
                        case "the jackal & the drum":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.jackalDrum.text);
                            break;
                        case "the kindhearted villager":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.goodVillager.text);
                            break;
                        case "wake up on time":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.wakeUp.text);
                            break;
                        case "the 3 cows":
                            AndroidInterface.INSTANCE.ExpressionPlay(Expressions.Instance.threeCows.text);
                            break;
                        default:
                            print("No exprerssion found for " + title.text);
                            break;
                    }
                }

                // listSeek must be set before ScalePageNumber, which reads it rather than
                // seekCount.
                listSeek = seekCount;
                // One story per LIST page, so the last page is the last index; 24 front pages give
                // 23.
                totPages = frontPages.Length-1;

                ScalePageNumber();
                break;
        }
        // Runs after the branch has set totPages for the current view.
        SetButtonState();
    }

    /// <summary>
    /// Callback when Toggle for LIST and GRID are pressed
    /// Displays the LIST or GRID view 
    /// </summary>
    /// <param name="t">Toggle info for list or grid view</param>
    public void OnList(Toggle t)
    {
        SoundManager.INSTANCE.PlaySelection();
        if (t.isOn)
        {
            listUnselect.gameObject.SetActive(false);
            booksList.gameObject.SetActive(true);
            pageNumberpanel.gameObject.SetActive(true);
            view = viewType.LIST;
            // Each view restores its own remembered page, because seekCount is shared between
            // views.
            seekCount = listSeek;
            setStoryPages();
        }
        else
        {
            listUnselect.gameObject.SetActive(true);
            booksList.gameObject.SetActive(false);
            pageNumberpanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Callback when Toggle for GRID and LIST are pressed
    /// Displays the GRID or LIST view 
    /// </summary>
    /// <param name="t">Toggle info for grid or list view</param>
    public void OnGrid(Toggle t)
    {
        SoundManager.INSTANCE.PlaySelection();
        if (t.isOn)
        {
            gridUnselect.gameObject.SetActive(false);
            // Clears the LIST badges so they do not stay on while the grid is shown.
            listViewFrontPage.GetComponent<StoryStatus>().DisableAll();
            booksGrid.gameObject.SetActive(true);
            view = viewType.GRID;
            // setStoryPages must run after view and seekCount are switched, since it reads both.
            seekCount = gridSeek;
            setStoryPages();
        }
        else
        {
            gridUnselect.gameObject.SetActive(true);
            booksGrid.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enable the book panel
    /// </summary>
    public void Enable()
    {
        GameManager.INSTANCE.CURRRENT_SCREEN = SCREEN.BOOK_SCREEN;
        gameObject.SetActive(true);
        LeanTween.delayedCall(0.1f, () =>
        {
            SoundManager.INSTANCE.AMBIENT_SOUND_MUTE = false;
            SoundManager.INSTANCE.playAmbientSound(Constants.AMBIENT_SOUND_2);
        });
    }

    /// <summary>
    /// Disable the book panel
    /// </summary>
    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Enable or disable next and back pressed buttons
    /// </summary>
    private void SetButtonState()
    {
        if (seekCount == 0)
        {
            backButton.interactable = false;
        }
        else
        {
            backButton.interactable = true;
        }

        // Next is disabled only when seekCount equals totPages exactly.
        if (seekCount == totPages)
        {
            nextButton.interactable = false;
        }
        else
        {
            nextButton.interactable = true;
        }
    }

    /// <summary>
    /// Callback when a book is clicked for list view 
    /// </summary>
    public void OnBookClickList()
    {
        // Uses the same rule as the display. A false locked flag on the story's set opens the
        // popup instead of loading.
        if (!DataManager.INSTANCE.STORY_CONFIG.storySet[listSeek / 3].locked)
        {
            GameManager.INSTANCE.popUpPanel.Enable();
            return;
        }

        DataManager.INSTANCE.loadStory(listSeek);
        SetStoryPanel();
    }

    /// <summary>
    /// Callback when a book is clicked for grid view
    /// </summary>
    /// <param name="index">Index of the clicked book on the current grid page</param>
    public void OnBookClickGrid(int index)
    {
        // Converts a slot on the current grid page to a story index; 8 buttons, gridSeek 2 and
        // slot 3 give story 19, which is in set 6.
        int TEMP_INDEX = (gridViewFrontButtons.Length * gridSeek) + index;

        if (!DataManager.INSTANCE.STORY_CONFIG.storySet[TEMP_INDEX / 3].locked)
        {
            GameManager.INSTANCE.popUpPanel.Enable();
            return;
        }
        DataManager.INSTANCE.loadStory(TEMP_INDEX);
        SetStoryPanel();
    }

    private void SetStoryPanel()
    {
        Disable();
        GameManager.INSTANCE.storyPanel.Enable();
        GameManager.INSTANCE.storyPanel.InitPanel();
    }

    /// <summary>
    /// Partial code for scaling page number during LIST view
    /// </summary>
    private void ScalePageNumber()
    {
        // The alpha is set to 0 and then faded back to full over 0.6 s, so the cover fades in on
        // every LIST update.
        Color32 c = listViewFrontPage.gameObject.GetComponent<Image>().color;
        listViewFrontPage.gameObject.GetComponent<Image>().color = new Color32(c.r, c.g, c.b, 0);
        LeanTween.color(listViewFrontPage.gameObject.GetComponent<RectTransform>(), new Color32(c.r, c.g, c.b, 255), 0.6f).setEase(LeanTweenType.easeInOutQuad);
        // The current page number grows to 2.5 and every other one returns to 1.5, so a page
        // chosen away from the last one leaves no other page number enlarged.
        LeanTween.scale(pageNumbers[listSeek].gameObject, new Vector3(2.5f, 2.5f, 1f), 0.2f).setEase(LeanTweenType.linear);
        for (int i = 0; i < pageNumbers.Length; i++)
        {
            if (i != listSeek)
            {
                LeanTween.scale(pageNumbers[i].gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.2f).setEase(LeanTweenType.linear);
            }
        }
    }

    /// <summary>
    /// Page number buttons sit on pageNumberpanel, which OnList shows only in LIST view, so i is a
    /// LIST story index.
    /// </summary>
    public void OnClickPageNumber(int i)
    {
        seekCount = i;
        setStoryPages();
        ScalePageNumber();
    }

    private int CheckLockGrid(int index)
    {
        print("Index " + index + " grid seek " + gridSeek);
        if (gridSeek == 0)
        {
            return index;
        }
        return (gridSeek << 3) + index;
    }

    private int CheckLockList()
    {
        return listSeek;
    }
}

public enum viewType
{
    LIST,
    GRID
}
