using System.Collections.Generic;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Works out the juice colour of the fruits in the squeezer from a mix table:
    /// a recipe in MixTable.FruitTypeStruct whose fruits are exactly the fruits used gives the
    /// colour of its Result fruit; otherwise fruits in MixTable.FruitType1 (strong colours) cover
    /// all others, fruits in MixTable.FruitType2 (pale colours) give way to all others, and the
    /// fruits left are blended evenly.
    /// </summary>
    public class ColorConfigure : MonoBehaviour
    {
        /// <summary>
        /// Juice colour of each fruit, indexed by the SodaFruitType value.
        /// </summary>
        public Color[] FruitColors;

        /// <summary>
        /// Recipes and colour strengths.
        /// </summary>
        public ColorMixMessage MixTable;

        /// <summary>
        /// Colour of two fruits squeezed together.
        /// </summary>
        public Color InteractiveFruitColor(SodaFruitType fruit1, SodaFruitType fruit2)
        {
            return MixColor(new List<SodaFruitType> { fruit1, fruit2 });
        }

        /// <summary>
        /// Colour of all the given fruits squeezed together; a fruit given twice counts once.
        /// </summary>
        public Color MixColor(List<SodaFruitType> fruits)
        {
            List<SodaFruitType> kinds = new List<SodaFruitType>();
            foreach (SodaFruitType fruit in fruits)
            {
                if (!kinds.Contains(fruit))
                {
                    kinds.Add(fruit);
                }
            }

            foreach (ColorList recipe in MixTable.FruitTypeStruct)
            {
                if (IsSameFruits(recipe.FruitList, kinds))
                {
                    return FruitColors[(int)recipe.Result];
                }
            }

            List<SodaFruitType> strong = kinds.FindAll(x => MixTable.FruitType1.Contains(x));
            if (strong.Count > 0)
            {
                return Blend(strong);
            }
            List<SodaFruitType> notPale = kinds.FindAll(x => !MixTable.FruitType2.Contains(x));
            if (notPale.Count > 0)
            {
                return Blend(notPale);
            }
            return Blend(kinds);
        }

        private bool IsSameFruits(List<SodaFruitType> recipe, List<SodaFruitType> kinds)
        {
            foreach (SodaFruitType fruit in recipe)
            {
                if (!kinds.Contains(fruit))
                {
                    return false;
                }
            }
            foreach (SodaFruitType fruit in kinds)
            {
                if (!recipe.Contains(fruit))
                {
                    return false;
                }
            }
            return true;
        }

        private Color Blend(List<SodaFruitType> fruits)
        {
            Color sum = new Color(0f, 0f, 0f, 0f);
            foreach (SodaFruitType fruit in fruits)
            {
                sum += FruitColors[(int)fruit];
            }
            return sum / fruits.Count;
        }
    }
}
