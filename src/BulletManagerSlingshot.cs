/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BulletManagerSlingshot : MonoBehaviour
{

}
