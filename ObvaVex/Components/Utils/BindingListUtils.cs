/*
 * Reshapes a BindingList in place to match a new sequence. Items already present are reused, so
 * the list receives individual inserts and removals instead of being cleared and refilled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ObvaVex.Components.Utils
{
	/// <summary>
	/// Class that represents some utilities to manage <see cref="BindingList{T}"/>
	/// </summary>
	public static class BindingListUtils
	{
		#region Methods

		/// <summary>
		/// Updates the specified list
		/// </summary>
		/// <typeparam name="T">Item type</typeparam>
		/// <param name="currentList">Current list</param>
		/// <param name="newList">New list</param>
		public static void Update<T>(BindingList<T> currentList, IEnumerable<T> newList) 
            where T : class
		{
            // Items are matched by reference, since == on a class-constrained type parameter
            // compares references. For each new item the list is searched from the current
            // position onwards. A match deletes the items in between; a miss inserts the item at
            // the current position, or appends it at the end. Example with [A, B, C] and new [B,
            // D]: B is found at 1, so A is removed. D is missing, so it is inserted at 1, giving
            // [B, D, C]. The tail loop then removes C.
            int destinationIndex = 0;
            foreach (T newItem in newList)
            {
                int currentIndex = -1;
                for (int i = Math.Max(0, destinationIndex); i < currentList.Count; i++)
                { 
                    if (currentList[i] == newItem)
                    {
                        currentIndex = i;
                        break;
                    }
                }

                //Already exists
                if (currentIndex >= 0 && currentIndex < currentList.Count)
                {
                    //Delete old items
                    for (int i = currentIndex - 1; i >= destinationIndex; i--)
                    {
                        currentList.RemoveAt(i);
                    }
                }
                else if (destinationIndex >= 0 && destinationIndex < currentList.Count) //Original case exists? => Insert
                {
                    currentList.Insert(destinationIndex, newItem);
                }
                else //Add at the end
                {
                    currentList.Add(newItem);
                }
                destinationIndex++;
            }

            //Remove extra items
            for(int i = currentList.Count - 1; i >= destinationIndex; i--)
            {
                // Anything left past the last placed item did not appear in the new sequence.
                currentList.RemoveAt(i);
            }
        }

		#endregion
    }
}
