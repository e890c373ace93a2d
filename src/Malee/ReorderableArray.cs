using System;
using UnityEngine;

namespace Malee
{
	/// <summary>
	/// Serializable array wrapper: Add and Remove make a new array each time, so each costs time in
	/// proportion to the length.
	/// </summary>
	[Serializable]
	public abstract class ReorderableArray<T>
	{
        /// <summary>Constructs an empty array.</summary>
        public ReorderableArray() : this(0) { }

		[SerializeField]
		private T[] array = new T[0];
        
        [SerializeField]
        private int id;

        /// <summary>Constructs an array of a specified length.</summary>
        public ReorderableArray(int length)
		{
			this.array = new T[length];
		}

		/// <summary>Gets and sets items of the array.</summary>
		public T this[int index]
		{
			get { return array[index]; }
			set { array[index] = value; }
		}

        /// <summary>Gets the length of the array.</summary>
		public int Length
		{
			get { return array.Length; }
        }

        /// <summary>Gets the underlying array object.</summary>
		public T[] Array
		{
			// This is the live backing array; a reference taken earlier points at the old array
			// after Add or Remove.
			get { return array; }
        }

        /// <summary>Adds an item to end of the array.</summary>
        public void Add(T value)
        {
            System.Array.Resize(ref this.array, this.array.Length + 1);
            this.array[this.array.Length - 1] = value;
        }

        /// <summary>Removes a specified item from the array.</summary>
        public void Remove(T value)
        {
            // Only the first match is removed; if the value is absent, nothing happens.
            int i = System.Array.IndexOf(this.array, value);

            if (i >= 0)
            {
                int count = this.array.Length;
                T[] newArray = new T[count - 1];

                System.Array.Copy(this.array, newArray, i);
                // Copies the tail one slot left; e.g. removing index 1 of 4 copies 1 item, then 2.
                System.Array.Copy(this.array, i + 1, newArray, i, count - (i + 1));

                this.array = newArray;
            }
        }
    }
}
