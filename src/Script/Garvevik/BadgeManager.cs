/*
 * A plain class with no members, so it holds no state and defines no behavior.
 */
using UnityEngine;
using Garvevik;

public class BadgeManager
{
}
