/*
 * Drives one shop item card that travels between its original local position and the world
 * position of targetBigPos. Grow and Shrink switch to the transitional states, and Update eases
 * the card toward the matching target each frame. SetState with Big or Small jumps there at once.
 * ItemData must be set before Init, and Init must run before any state change, because it caches
 * the transform and start position and loads the texture by item id.
 */
using UnityEngine;

/// <summary>
/// Plain data for one item; the scrolling screen fills id, owned and price.
/// </summary>
public class ItemData
{
	public string id;
	public string name;
	public string description;
	public int price;
	public string sku;
	public bool disabled;
	public bool owned;
}

public class ItemScrollingElement : MonoBehaviour
{
	public enum State
	{
		Small,
		Growing,
		Big,
		Shrinking
	}
	
	public Transform targetBigPos;
	public float zoomSpeed = 15f;

	public Material itemMat;

	private ItemData itemData;
	private State currentState = State.Small;
	private Transform itemTransform;
	private Vector3 initialLocalPos;

	private bool hasUsedItem = false;

	private bool playerOwnsItem = true;
	
	public ItemData ItemData
	{
		get { return itemData; }
		set { itemData = value; }
	}
	
	public void Grow()
	{
		if (currentState != State.Big)
		{
			SetState(State.Growing);
		}
	}
	
	public void Shrink()
	{
		if (currentState != State.Small)
		{
			SetState(State.Shrinking);
		}
	}
	
	public void SetState(State newState)
	{
		if (newState == State.Big)
		{
			itemTransform.position = targetBigPos.position;
		}
		else if (newState == State.Small)
		{
			itemTransform.localPosition = initialLocalPos;
		}
		currentState = newState;
	}
	
	void Update()
	{
		if (currentState == State.Growing)
		{
			Vector3 pos = itemTransform.position;
			float delta = Time.deltaTime * zoomSpeed;
			
			// Each frame covers zoomSpeed times frame time of the remaining gap, e.g. 15/60 = 0.25
			// at 60 fps, so the card eases in; the state stays Growing after it arrives.
			pos = Vector3.Lerp (pos, targetBigPos.position, delta);
			itemTransform.position = pos;
		}
		else if (currentState == State.Shrinking)
		{
			Vector3 pos = itemTransform.localPosition;
			float delta = Time.deltaTime * zoomSpeed;
			
			pos = Vector3.Lerp (pos, initialLocalPos, delta);
			itemTransform.localPosition = pos;
		}
	}

	public void Init()
	{
		itemTransform = transform;
		initialLocalPos = itemTransform.localPosition;

		// A per-item copy of the material lets each card show its own texture without changing the
		// shared itemMat.
		Material newMat = new Material(itemMat.shader);
		newMat.CopyPropertiesFromMaterial(itemMat);
		newMat.mainTexture = ScriptUtility.LoadPlaneTextureByName(itemData.id);

		MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer r in renderers)
		{
			r.material = newMat;
		}
	}
}
