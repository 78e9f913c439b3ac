/*
 * Base for screens needing a loading overlay and an error dialog, both assigned in the editor.
 */
using UnityEngine;

public class RootController : Controller
{
	[SerializeField]
	public UILoadingController loading;
	[SerializeField]
	public ErrorDialogController errorDialog;
}
