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
    /// _delta is signed. PLAYER_DIED is broadcast only on a call made when health is already at or
    /// below 0. The call that drops it there just updates the bar.
    /// </summary>
    public void ChangeHealth(float _delta)
    {
        if (health > 0)
        {
            health += _delta;
            UpdateHealth();
        }
        else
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
