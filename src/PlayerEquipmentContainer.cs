using UnityEngine;

public class PlayerEquipmentContainer : SingletonBehaviour<PlayerEquipmentContainer>
{
    // Guns the player takes into the level; GamePlayManager puts them under gunPosition.
    public GameObject[] activeGuns;
}
