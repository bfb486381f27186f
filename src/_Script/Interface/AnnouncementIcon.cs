/*
 * Tags an icon with the name the announcement banner selects it by.
 */
using UnityEngine;

public class AnnouncementIcon : MonoBehaviour {
	public AnnouncementIconName IconName;
}
