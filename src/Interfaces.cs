/*
 * Declares callback contracts for game objects: groups shaped like Unity's collision, trigger,
 * mouse and OnGUI messages, plus single actions for bat, spider, time and wind powers, bag
 * contact, enemy strikes and witch attacks. Callers can test an object for one of these interfaces
 * and call the action without knowing its concrete type.
 */
using System.Collections;
using UnityEngine;

public interface IBagHarvester
{
    void OnBagEnter(Transform bag);
    void OnBagExit(Transform bag);
}

public interface IBatManipulableDynamic
{
    void Cover();
}

public interface IBatManipulableStatic
{
    void BatMove(Event e);
}

public interface ICollider
{
    void OnCollisionEnter(Collision collisionInfo);
    void OnCollisionExit(Collision collisionInfo);
    void OnCollisionStay(Collision collisionInfo);
}

public interface IEnemyInteract
{
    void OnStrike();
}

public interface IGui
{
    void OnGUI();
}

public interface IInteractiveObject
{
    void OnContact(Event e);
}

/// <summary>
/// Has no members, so implementing it only tags a type for interface checks.
/// </summary>
public interface IManipulableObject
{
}

public interface IMouse
{
    void OnMouseEnter();
    void OnMouseOver();
    void OnMouseExit();
    void OnMouseDown();
    void OnMouseUp();
    void OnMouseUpAsButton();
    void OnMouseDrag();
}

public interface ISpiderManipulableDynamic
{
    void Attack();
}

public interface ISpiderManipulableStatic
{
    void Bridge();
}

public interface ITimeManipulableDynamic
{
    /// <summary>
    /// Returns an IEnumerator so it can run as a coroutine across frames.
    /// </summary>
    IEnumerator StopTime();
}

public interface ITimeManipulableStatic
{
    void ChangeAge();
}

public interface ITrigger
{
    void OnTriggerEnter(Collider other);
    void OnTriggerExit(Collider other);
    void OnTriggerStay(Collider other);
}

public interface IWindManipulableDynamic
{
    void WindPush();
}

public interface IWindManipulableStatic
{
    void WindMove();
}

public interface IWitchAttack
{
    void initialize();
}
