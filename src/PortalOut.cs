/*
 * Slot add-on type with no behaviour beyond NewSlotAddOn.
 */
using UnityEngine;

public class PortalOut : NewSlotAddOn
{
}
