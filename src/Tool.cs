/*
 * Generic tool that uses the Weapons melee raycast unchanged.
 */
using UnityEngine;

namespace Survival{
public class Tool : Weapons, Iweapon
{
}
}
