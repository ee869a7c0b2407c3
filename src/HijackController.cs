using UnityEngine;

/// <summary>
/// On the Player: NearCar hands it the car the player stands beside, and TAKE_CAR gets in or out.
/// </summary>
public class HijackController : MonoBehaviour
{
    private GameObject carToHijack;

    void Start()
    {
        Messenger.AddListener("TAKE_CAR", TakeCar);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("TAKE_CAR", TakeCar);
    }

    void AddCarToHijack(GameObject car)
    {
        carToHijack = car;
    }

    void RemoveCarToHijack(GameObject car)
    {
        if (carToHijack == car)
        {
            carToHijack = null;
        }
    }

    void Update()
    {
        // TakeCarButton hides itself when pressed; in a car it stays up so the player can get out.
        if (Managers.Player.status == PlayerManager.playerState.inCar)
        {
            Managers.Interface.TakeCar.SetActive(true);
        }
    }

    void TakeCar()
    {
        if (Managers.Player.status == PlayerManager.playerState.outCar)
        {
            if (carToHijack == null)
            {
                return;
            }

            Managers.Player.ChangeStatus(PlayerManager.playerState.inCar);
            Managers.Player.UpdatePLayerCar(carToHijack);
            Managers.Interface.MoveInCar();
            Messenger.Broadcast("PLAYER_IN_CAR");
        }
        else
        {
            Managers.Player.ChangeStatus(PlayerManager.playerState.outCar);
            Managers.Player.UpdatePLayerCar(null);
            Managers.Interface.MoveOutOffCar();
            Messenger.Broadcast("PLAYER_OUT_OF_CAR");
        }
    }
}
