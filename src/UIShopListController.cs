using UnityEngine;

/// <summary>
/// The town's shop list; the town holds it, but nothing opens it yet.
/// </summary>
public class UIShopListController : MonoBehaviour {
}
