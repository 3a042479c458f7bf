using UnityEngine;

/// <summary>
/// The world board (Prefabs/UI/Board{world}), opened by the journal's Map or a tutorial's Board
/// step, which raise OnBoardIn. A tap on a treasure tile shows its price, brings the reward chest
/// (OnChestIn) and closes the board; the close button closes it too. Closing raises OnBoardOut; the
/// close button of a board opened from the journal gives the journal back. The price leaves
/// priceTime later and raises OnPriceOut; the board waits for it before it goes.
/// </summary>
public class BoardController : MonoBehaviour
{
    public GameObject closeButton;
    public GameObject price;
    public float priceTime = 2f;
    public float hideTime = 0.5f;

    private bool closing;

    void Start()
    {
        InputManager.Instance.UIClick += HandleUIClick;
    }

    void OnDestroy()
    {
        if (InputManager.Instance != null) InputManager.Instance.UIClick -= HandleUIClick;
    }

    void HandleUIClick(UIInputEventArgs obj)
    {
        if (closing) return;

        TileConfig tile = obj.sender.GetComponent<TileConfig>();
        if (obj.sender == closeButton)
        {
            Close();
            if (GameManager.Instance.actualScene.isEnviroment && UIController.Instance.isTempMap)
            {
                UIController.Instance.ShowJournalUI();
            }
        }
        else if (tile != null && tile.ContentType == TileConfig.TileState.Treasure)
        {
            price.SetActive(true);
            EventManager.TriggerOnChestIn();
            Invoke("PriceOut", priceTime);
            Close();
            // The chest plays with the journal put away for good.
            if (GameManager.Instance.actualScene.isEnviroment) UIController.Instance.isTempMap = false;
        }
    }

    void Close()
    {
        closing = true;
        GetComponent<Animator>().SetTrigger("Hide");
        EventManager.TriggerOnBoardOut();

        if (!price.activeSelf) Destroy(gameObject, hideTime);
    }

    void PriceOut()
    {
        price.SetActive(false);
        EventManager.TriggerOnPriceOut();
        Destroy(gameObject);
    }
}
