/*
 * Owns the in-game HUD panels and switches them in answer to messenger events and direct calls.
 * Pause, win and fail hide the HUD by disabling the Image, Text and RawImage components under each
 * active panel rather than deactivating the panels. Each panel's own active state therefore
 * survives and is shown again by Play. Win and fail also pause time and, after two real-time
 * seconds, show an ad. The health bar and the countdown text are updated on request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;


public class UIController : MonoBehaviour
{
    public GameObject buttonsPanel;
    public GameObject playerAvatar;
    public GameObject cameraMap;
    public GameObject carControllers;
    public GameObject playerJoystick;
    public GameObject hijackButton;
    public GameObject failPanel;
    public GameObject timer;
    public GameObject map;
    public GameObject loading;
    public GameObject winScreen;
    public GameObject pauseScreen;
    public GameObject TakeCar;
    public GameObject dGearBox;
    public GameObject rGearBox;
    public GameObject gas;
    public GameObject brake;
    

    [SerializeField]
    private Image currentHealth;

    private List<GameObject> partsOfInterface;

    private float fullHealthScale;
    private Text timerText;

    /// <summary>
    /// Listeners are added in Awake, which runs before Start, and OnDestroy removes the same seven;
    /// both player death and timeout open the fail panel.
    /// </summary>
    void Awake()
    {
        Messenger.AddListener("CAR_CAN_BE_HIJACKED", CarCanBeHijacked);
        Messenger.AddListener("CAR_CANNOT_BE_HIJACKED", CarCanNotBeHijacked);
        Messenger.AddListener("PLAYER_DIED", FailPanel);
        Messenger.AddListener("PAUSE_CLICKED", PauseScreen);
        Messenger.AddListener("PLAY_CLICKED", Play);
        Messenger.AddListener("TIME_UPDATED", UpdateTimer);
        Messenger.AddListener("TIME_IS_UP", FailPanel);

        timerText = timer.GetComponentInChildren<Text>();

        // The bar's starting x scale stands for 100 health, and UpdateCurrentHealth scales from
        // it.
        fullHealthScale = currentHealth.rectTransform.localScale.x;

        partsOfInterface = new List<GameObject>();
        AddInterfaceParts();
    }

    void Start()
    {
        carControllers.SetActive(false);
        hijackButton.SetActive(false);
        winScreen.SetActive(false);
    }
    
    void OnDestroy()
    {
        Messenger.RemoveListener("CAR_CAN_BE_HIJACKED", CarCanBeHijacked);
        Messenger.RemoveListener("CAR_CANNOT_BE_HIJACKED", CarCanNotBeHijacked);
        Messenger.RemoveListener("PLAYER_DIED", FailPanel);
        Messenger.RemoveListener("PAUSE_CLICKED", PauseScreen);
        Messenger.RemoveListener("PLAY_CLICKED", Play);
        Messenger.RemoveListener("TIME_UPDATED", UpdateTimer);
        Messenger.RemoveListener("TIME_IS_UP", FailPanel);

    }

    public void SetLoading()
    {
        loading.SetActive(true);
    }

    void ChangeInterface(bool visible)
    {
        foreach(GameObject part in partsOfInterface)
        {
            // Inactive panels are skipped, so their components keep whatever enabled state they
            // had.
            if (part.activeSelf)
            {
                var images = part.GetComponentsInChildren<Image>();
                if (images != null)
                {
                    foreach(Image image in images)
                    {
                        image.enabled = visible;
                    }
                }

                var texts = part.GetComponentsInChildren<Text>();
                if (texts != null)
                {
                    foreach(Text text in texts)
                    {
                        text.enabled = visible;
                    }
                }

                var rawImages = part.GetComponentsInChildren<RawImage>();
                if(rawImages != null)
                {
                    foreach(RawImage rawImage in rawImages)
                    {
                        rawImage.enabled = visible;
                    }
                }
            }
       }

        // After images are re-enabled, the gas and brake images are set again from the active
        // state of dGearBox and rGearBox.
        if (visible)
        {
            CheckSyncOfGasBrake();
        }
    }

    void AddInterfaceParts()
    {
        partsOfInterface.Add(buttonsPanel);
        partsOfInterface.Add(playerAvatar);
        partsOfInterface.Add(cameraMap);
        partsOfInterface.Add(carControllers);
        partsOfInterface.Add(playerJoystick);
        partsOfInterface.Add(hijackButton);
        partsOfInterface.Add(TakeCar);
        partsOfInterface.Add(timer);
        partsOfInterface.Add(map);
    }

    void CarCanBeHijacked()
    {
        TakeCar.SetActive(true);
    }

    void CarCanNotBeHijacked()
    {
        TakeCar.SetActive(false);
    }


    public void MoveInCar()
    {
        playerJoystick.SetActive(false);
        carControllers.SetActive(true);

    }

    public void MoveOutOffCar()
    {
        playerJoystick.SetActive(true);
        carControllers.SetActive(false);
    }

    /// <summary>
    /// Only hides the HUD and shows the pause screen; time is stopped by PauseManager, which hears
    /// the same message.
    /// </summary>
    public void PauseScreen()
    {
        ChangeInterface(false);
        pauseScreen.SetActive(true);

    }

    /// <summary>
    /// Resumes time itself as well as reacting to PLAY_CLICKED, and re-enables the HUD after hiding
    /// the pause screen.
    /// </summary>
    public void Play()
    {
        Managers.Pause.Play();

        pauseScreen.SetActive(false);

        ChangeInterface(true);
    }

    public void WinScreen()
    {
        Managers.Pause.Pause();

        ChangeInterface(false);

        winScreen.SetActive(true);

        StartCoroutine("ShowAd");
    }

    public void UpdateCurrentHealth(float _currHealth)
    {
        // Health is treated as out of 100: at 40 health a full scale of 2 becomes 0.8, while y and
        // z are kept.
        currentHealth.rectTransform.localScale = new Vector3((_currHealth/100f)* fullHealthScale, currentHealth.rectTransform.localScale.y, currentHealth.rectTransform.localScale.z);
    }

    public void FailPanel()
    {
        Managers.Pause.Pause();

        ChangeInterface(false);

        failPanel.SetActive(true);

        StartCoroutine("ShowAd");
    }

    public void TutorialCompleted()
    {
        DataContainer.Data.TutorialComplete();
    }

    public void UpdateTimer()
    {
        // Formats whole seconds as minutes and seconds with two digits each, so 125.7 becomes
        // 02:05.
        timerText.text = ((int)Managers.Timer.timeToEnd / 60).ToString("D2") + ":"+
            ((int)Managers.Timer.timeToEnd % 60).ToString("D2");
    }

    void CheckSyncOfGasBrake()
    {
        gas.GetComponent<Image>().enabled = dGearBox.activeSelf;
        brake.GetComponent<Image>().enabled = rGearBox.activeSelf;
    }

    /// <summary>
    /// Counts unscaled time, so the two-second wait still runs out while timeScale is 0.
    /// </summary>
    IEnumerator ShowAd()
    {
        float timeToShowAd = 0;

        while(timeToShowAd<2f)
        {
            timeToShowAd += Time.unscaledDeltaTime;
            yield return null;
        }

        MIBEVO_Show.Instance.ShowNow();
    }
}
