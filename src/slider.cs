/*
 * A slider menu item that adds nothing to the inherited menuitem behavior.
 */
using UnityEngine;

public class slider : menuitem {
}
