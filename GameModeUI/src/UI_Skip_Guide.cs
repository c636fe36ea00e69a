/*
 * A UI panel type with no behavior beyond IGUI.
 */
using UnityEngine;

public class UI_Skip_Guide : IGUI
{
}
