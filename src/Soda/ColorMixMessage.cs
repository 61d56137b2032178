/*
 * Serializable data shapes for fruit color mixing: two fruit lists, plus entries that each map a
 * list of fruits to one resulting fruit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soda {
    [System.Serializable]
    public class ColorMixMessage {

        public List<SodaFruitType> FruitType1;

        public List<SodaFruitType> FruitType2;

        public List<ColorList> FruitTypeStruct;
    }

    [System.Serializable]
    public class ColorList {

        public List<SodaFruitType> FruitList;

        public SodaFruitType Result;
    }

}
