using System;

namespace Peldenix
{
    public class ColumnaE8Orden : IComparable<ColumnaE8Orden>
    {
        public int Orden { get; set; }
        public int Aciertos { get; set; }

        /// <summary>
        /// Sorts by Aciertos in descending order: the negation puts higher counts first. Orden
        /// plays no part.
        /// </summary>
        public int CompareTo(ColumnaE8Orden comparePart)
        {
            // A null value means that this object is greater.
            if (comparePart == null)
                return 1;

            else
                return -Aciertos.CompareTo(comparePart.Aciertos);
        }
    }
}
