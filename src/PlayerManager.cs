using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public float health
    {
        get;
        private set;
    }

    public enum playerState {outCar, inCar};
    public playerState status
    {
        get;
        private set;
    }

    public GameObject playerCar
    {
        get;
        private set;
    }

    /// <summary>
    /// Starts on foot with no car and health 100, the scale the health bar divides by.
    /// </summary>
    void Start()
    {
        UpdatePLayerCar(null);
        health = 100f;
        ChangeStatus(playerState.outCar);
    }

    public void ChangeStatus(playerState _state)
    {
        status = _state;
    }

    /// <summary>
    /// _delta is signed. Health stops at 0. PLAYER_DIED is broadcast by the call that drops it
    /// there and by any call made once it is there.
    /// </summary>
    public void ChangeHealth(float _delta)
    {
        if (health > 0)
        {
            health = Mathf.Max(health + _delta, 0f);
            UpdateHealth();
        }
        if (health <= 0)
        {
            Messenger.Broadcast("PLAYER_DIED");
        }
    }

    public void UpdateHealth()
    {
        Managers.Interface.UpdateCurrentHealth(health);
    }

    public void UpdatePLayerCar(GameObject car)
    {
        playerCar = car;
    }
}
