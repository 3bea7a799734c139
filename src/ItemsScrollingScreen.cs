/*
 * Lays out a horizontal row of item cards under scrollRoot, spaced distanceBetweenItems apart, and
 * scrolls the root by mouse or touch drag using a velocity with friction, grid snapping and
 * rubber-band edges. The card nearest the centre, index round(-x / spacing), is lifted to
 * scrollRoot.parent and grown while the previous one shrinks back, and each change is reported to
 * MenuGUIManager. Init builds the row once; SetActiveItem and Refresh jump the root straight to a
 * chosen item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsScrollingScreen : MonoBehaviour
{
	public Transform scrollRoot;
	public ItemScrollingElement initialItem;
	
	private ItemData selectedItem;
	
	public int itemsCount = 10;
	public float distanceBetweenItems = 4.0f;
	public float dragMovingScale = 0.1f;
	public float slideFriction = 0.35f;
	public float brakeFriction = 0.5f;
	
	public float minInputMoveStops = 1f;  // pixel length
	public float minVelocity = 0.01f;
	
	public float rubberSize = 30f;
	public float edgeLerp = 5f;
	
	public float alignGridVelocityThreshold = 1f;
	public float alignToGridSpeed = 0.04f;
	public float alignToGridSpeedMultiple = 2.8f;
	
	private float scrollVelocity = 0;
	private Vector3 lastMousePos;
	private Vector2 lastTouchPos;
	
	private List<ItemScrollingElement> listItems = new List<ItemScrollingElement>();
	private int prevSelectedItemIndex = -1;
	
	private bool isInited;
	
	public void Init()
	{
		if (isInited == true)
		{
			return;
		}
		
		scrollVelocity = 0;
		int oldItemsCount = listItems.Count;
		
		// The row is rebuilt only when the count differs; element 0 reuses initialItem and the
		// rest are clones.
		if (oldItemsCount != itemsCount)
		{
			listItems.Clear();
			Vector3 localPos = scrollRoot.localPosition;
			localPos.x = 0f;
			scrollRoot.localPosition = localPos;

			// add new items
			for (int i = 0; i < itemsCount; i++)
			{
				ItemScrollingElement element;
				
				if (i == 0)
				{
					element = initialItem;
				}
				else
				{
					element = Instantiate(initialItem);
				}

				element.ItemData = new ItemData();
				element.ItemData.id = "Plane_"+ i;
				// A cost of -1 marks the item as owned.
				element.ItemData.owned = DataManager.instance.GetPlaneCost(element.ItemData.id) == -1;
				element.ItemData.price = DataManager.instance.GetPlaneCost(element.ItemData.id);
				
				Transform newTransform = element.transform;
				newTransform.SetParent(scrollRoot);
				newTransform.localScale = Vector3.one;
				// Item i sits at i times the spacing, e.g. item 3 at x 12 with spacing 4; the
				// card's Init runs after this so it records this position as home.
				newTransform.localPosition = Vector3.right * i * distanceBetweenItems;
				element.Init();
				
				listItems.Add(element);
			}
		}
		
		Refresh();
		
		isInited = true;
	}
	
	public void Refresh()
	{
		// deactivate current active item
		if (prevSelectedItemIndex >= 0 && prevSelectedItemIndex < listItems.Count)
		{
			ItemScrollingElement oldElement = listItems[prevSelectedItemIndex];
			oldElement.transform.SetParent(scrollRoot);
			oldElement.SetState(ItemScrollingElement.State.Small);
			
			prevSelectedItemIndex = -1;
		}
		
		for (int i = 0; i < listItems.Count; i++)
		{
			ItemData itemData = listItems[i].ItemData;
			
			// Reference comparison: only the exact ItemData instance held by a card matches.
			if (this.selectedItem == itemData)
			{
				// enlarge active item
				prevSelectedItemIndex = i;
				ItemScrollingElement newElement = listItems[i];
				newElement.transform.SetParent(scrollRoot.parent);
				newElement.SetState(ItemScrollingElement.State.Big);
				
				// move the active item to the center position
				Vector3 localPos = scrollRoot.localPosition;
				// Shifting the root by -i times the spacing centres item i, e.g. x -12 for item 3
				// with spacing 4.
				localPos.x = -i * distanceBetweenItems;
				scrollRoot.localPosition = localPos;
				
				break;
			}
		}
	}
	
	public void SetActiveItem(string id)
	{
		ItemScrollingElement itemElement = listItems.Find(x => x.ItemData.id == id);
		if (itemElement != null)
		{
			selectedItem = itemElement.ItemData;
			Refresh();
		}
		else
		{
			Debug.LogWarning("No item with id : " + id);
		}
	}
	
	void Update()
	{
		// While the popup is open only the last positions are recorded, so the first drag delta
		// afterwards does not jump.
		if (MenuGUIManager.instance.IsShowingErrorPopup == true)
		{
			if (Input.touchCount > 0)
			{
				Touch touch = Input.touches[0];
				lastTouchPos = touch.position;
			}
			
			if (Input.GetMouseButtonDown(0) == true || Input.GetMouseButtonUp(0) == true || Input.GetMouseButton(0) == true)
			{
				lastMousePos = Input.mousePosition;
			}
			
			return;
		}
		
		float movingCoord = 0;
		
		if (Input.GetMouseButtonDown(0) == true)
		{
			scrollVelocity *= brakeFriction;
			lastMousePos = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0) == true || Input.GetMouseButton(0) == true)
		{
			movingCoord = Input.mousePosition.x - lastMousePos.x;
			lastMousePos = Input.mousePosition;
		}
		
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			
			if (touch.phase == TouchPhase.Moved)
			{
				movingCoord = touch.position.x - lastTouchPos.x;
			}
			else if (touch.phase == TouchPhase.Stationary)
			{
				scrollVelocity *= brakeFriction;
			}
			
			lastTouchPos = touch.position;
		}
		
		// An unfinished touch counts as dragging, as do the mouse-down and held frames.
		bool isDragging = Input.GetMouseButtonDown(0) || Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.touches[0].phase != TouchPhase.Ended);
		
		if (isDragging == true)
		{
			// While dragging, velocity is replaced by the scaled delta; dividing by Screen.width
			// makes equal swipe fractions give equal speed on any width.
			scrollVelocity = movingCoord * dragMovingScale * 458f / Screen.width;
		}
		else if (Mathf.Abs(movingCoord) > minInputMoveStops)
		{
			// On the release frame a large enough delta adds a fling to the current velocity.
			scrollVelocity += movingCoord * dragMovingScale * 458f / Screen.width;
		}
		
		float rightBorder = 0;
		// With 10 items and spacing 4 the root may rest between -36 and 0, first item centred at
		// 0.
		float leftBorder = -distanceBetweenItems * (listItems.Count - 1);
		
		Vector3 scrollRootLocalPos = scrollRoot.localPosition;
		
		// gently align positions to main grid
		if (isDragging == false &&
		   scrollRootLocalPos.x > leftBorder && scrollRootLocalPos.x < rightBorder && scrollVelocity < alignGridVelocityThreshold)
		{
			// Nearest grid point: x -5 with spacing 4 rounds to -4; with the defaults the dead
			// zone is 4 * 0.04 * 2.8 = 0.448, so -5 lies past -4.448 and velocity gains 0.16.
			float scrollAlignCof = Mathf.Round(scrollRootLocalPos.x / distanceBetweenItems) * distanceBetweenItems;
			
			if (scrollRootLocalPos.x < (scrollAlignCof - distanceBetweenItems * alignToGridSpeed * alignToGridSpeedMultiple))
			{
				scrollVelocity += distanceBetweenItems * alignToGridSpeed;
			}
			else if (scrollRootLocalPos.x > (scrollAlignCof + distanceBetweenItems * alignToGridSpeed * alignToGridSpeedMultiple))
			{
				scrollVelocity -= distanceBetweenItems * alignToGridSpeed;
			}
		}
		
		// rubber bounce effect
		if (isDragging == true)
		{
			if (scrollRootLocalPos.x > rightBorder && scrollVelocity > 0)
			{
				// Resistance grows with overshoot: rubberSize 30 and 10 units past the edge keep
				// 30/40 = 0.75 of the velocity.
				scrollVelocity *= rubberSize / (rubberSize + scrollRootLocalPos.x - rightBorder);
			}
			else if (scrollRootLocalPos.x < leftBorder && scrollVelocity < 0)
			{
				scrollVelocity *= rubberSize / (rubberSize + leftBorder - scrollRootLocalPos.x);
			}
		}
		else
		{
			if (scrollRootLocalPos.x > rightBorder)
			{
				scrollVelocity = 0;
				// After release an overshoot stops scrolling and eases back to the edge.
				scrollRootLocalPos.x = Mathf.Lerp(scrollRootLocalPos.x, rightBorder, Time.deltaTime * edgeLerp);
			}
			else if (scrollRootLocalPos.x < leftBorder)
			{
				scrollVelocity = 0;
				scrollRootLocalPos.x = Mathf.Lerp(scrollRootLocalPos.x, leftBorder, Time.deltaTime * edgeLerp);
			}
		}
		
		scrollRootLocalPos.x += scrollVelocity;
		
		// work with movement friction
		scrollVelocity *= slideFriction;
		
		if (Mathf.Abs(scrollVelocity) <= minVelocity)
		{
			scrollVelocity = 0;
		}
		
		// The hard limit is one spacing beyond each end, e.g. -40 to 4 for 10 items, so the index
		// below can reach -1 or itemsCount and is range-checked.
		scrollRootLocalPos.x = Mathf.Clamp(scrollRootLocalPos.x, -itemsCount * distanceBetweenItems, distanceBetweenItems);
		scrollRoot.localPosition = scrollRootLocalPos;
		
		// update active element
		int newSelectedItemIndex = Mathf.RoundToInt(-scrollRootLocalPos.x / distanceBetweenItems);
		if (prevSelectedItemIndex != newSelectedItemIndex)
		{
			if (prevSelectedItemIndex >= 0 && prevSelectedItemIndex < listItems.Count)
			{
				ItemScrollingElement oldElement = listItems[prevSelectedItemIndex];
				// Back under the root the card shrinks from wherever it is and scrolls with the
				// row again.
				oldElement.transform.SetParent(scrollRoot);
				oldElement.Shrink();
			}
			
			if (newSelectedItemIndex >= 0 && newSelectedItemIndex < listItems.Count)
			{
				ItemScrollingElement newElement = listItems[newSelectedItemIndex];
				// Moved out of the root so the selected card stays put while the row scrolls, and
				// grows toward targetBigPos.
				newElement.transform.SetParent(scrollRoot.parent);
				newElement.Grow();

				this.selectedItem = newElement.ItemData;

				MenuGUIManager.instance.UpdateScrollShopUI(selectedItem);
			}
			
			prevSelectedItemIndex = newSelectedItemIndex;
		}
	}

	public ItemData SelectedItem
	{
		set {selectedItem = value;}
		get {return selectedItem;}
	}

	public List<ItemScrollingElement> ListItems
	{
		set {listItems = value;}
		get {return listItems;}
	}
}
