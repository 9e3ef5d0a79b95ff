/*
 * Button that ignores pointer events while a cooldown runs. ActivateCoolDown starts the countdown,
 * and Update shrinks a cover image and shows the whole seconds left until the counter reaches
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBtnCooldown : UIBtn
{
    [SerializeField]
    private Image _coverDeactivateImg;
    [SerializeField]
    private Text _cooldownTimer;

    private float _timeSleep;
    private float _timeCounter;

    public void ActivateCoolDown(float timeSleep)
    {
        _timeSleep = timeSleep;
        _timeCounter = _timeSleep;
        // Update stops at zero, so a reset clears the cover and the timer here.
        if (_timeCounter <= 0)
        {
            _coverDeactivateImg.fillAmount = 0f;
            _cooldownTimer.text = string.Empty;
        }
    }

    public override void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Any positive counter blocks the event before UIBtn's interactable check is reached.
        if (_timeCounter > 0) return;

        base.OnPointerClick(eventData);
    }

    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_timeCounter > 0) return;

        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (_timeCounter > 0) return;

        base.OnPointerUp(eventData);
    }

    private void Awake()
    {
        _cooldownTimer.text = string.Empty;
        _coverDeactivateImg.fillAmount = 0f;
    }

    private void Update()
    {
        // A zero cooldown never reaches the division below, since a positive counter implies a
        // positive _timeSleep.
        if (_timeCounter <= 0) return;

        _timeCounter -= Time.deltaTime;
        // For example, after ActivateCoolDown(3) and 1.2 seconds, the counter is 1.8, the fill is
        // 0.6 and the text reads "1".
        _coverDeactivateImg.fillAmount = _timeCounter / _timeSleep;
        _cooldownTimer.text = Mathf.FloorToInt(_timeCounter).ToString();
        // On the last frame the floored value would read "0" or negative, so the text is cleared
        // once the counter runs out.
        if (_timeCounter <= 0)
        {
            _cooldownTimer.text = string.Empty;
        }
    }
}
