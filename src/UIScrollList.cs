/*
 * Scroll-list items form a Prev/Next linked chain; each UIListItem holds its Index and Target
 * object, whose cUIScrollListBase component links back to the item.
 */
using UnityEngine;

public class UIListItem : ListItemBase
{
   public int Index ;
   public GameObject Target ;

   public UIListItem()
   {
      Index = -1 ;
      Target = null ;
   }

   public void SetIndex(int index)
   {
      // Relinks only when the index changes; the constructor's -1 means no index has been set yet.
      if (Index != index)
      {
         Index = index ;
         if (Target != null)
         {
            cUIScrollListBase baseItem = Target.GetComponent<cUIScrollListBase>() ;
            baseItem.ListItem = this ;
         }

      }
   }
}

public class ListItemBase
{
   public ListItemBase					Prev;
   public ListItemBase					Next;
	
   public ListItemBase()
   {
		Prev = Next = null;
	}
};

public class cUIScrollListBase : MonoBehaviour
{
   public UIListItem ListItem ;
}
