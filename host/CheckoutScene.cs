/*
 * Assembles the selling half of the scene under one Checkout node, placed at X so it stays clear
 * of the factory. Build creates Qiqi's cart walk and the sell manager, then hands both to the game
 * manager if one is given. BuildSellManager wires up one customer per Character value, the enter
 * and leave paths, the soda box and the register, each made by its own private helper. Customers,
 * sodas, caps and the coin pile are made inactive so they act as prefabs rather than live objects.
 * Small helpers build point paths, blank textures and two-state bool animators.
 */
using System;
using System.Collections.Generic;
using Soda;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    /// <summary>
    /// Builds the checkout of the main scene: Qiqi's cart, the customers, the soda box and the register.
    /// </summary>
    public static class CheckoutScene
    {
        /// <summary>Where the checkout stands, away from the factory.</summary>
        public const float X = 100f;

        /// <summary>Builds the checkout; hands Qiqi and the sell manager to the game manager when there is one.</summary>
        public static void Build(Transform root, SodaFactoryGameManager game)
        {
            // Everything below hangs from this one node, so the whole checkout moves or goes away
            // with it under root.
            Transform checkout = Node("Checkout", root).transform;
            SodaFactorySellQiQi qiqi = BuildQiqi(checkout);
            SodaFactorySellManager sell = BuildSellManager(checkout);
            // With a null game the checkout is still built but nothing is handed over, so it can
            // stand on its own.
            if (game != null)
            {
                game.SellQiqi = qiqi;
                game.SellManager = sell;
            }
        }

        /// <summary>Qiqi pushing the cart to the counter, with the cameras that follow the walk.</summary>
        public static SodaFactorySellQiQi BuildQiqi(Transform parent)
        {
            // Qiqi starts exactly on the first path point (X - 8, z -1.5), so the walk begins
            // without a jump.
            SodaFactorySellQiQi qiqi = Add<SodaFactorySellQiQi>("奇奇推车", parent, new Vector3(X - 8f, 0f, -1.5f));
            // The points are in walking order, running in +x from X - 8 to X - 3 toward the
            // counter and drifting from z -1.5 to -1.2 on the last step.
            qiqi.PathPoints = new[]
            {
                Node("QiqiPath0", parent, new Vector3(X - 8f, 0f, -1.5f)).transform,
                Node("QiqiPath1", parent, new Vector3(X - 5f, 0f, -1.5f)).transform,
                Node("QiqiPath2", parent, new Vector3(X - 3f, 0f, -1.2f)).transform,
            };
            // Both arrays have three entries, and camera i stands 1 unit further along x than path
            // point i and about 4 units further back in z, at height 1.6.
            qiqi.CameraPath = new[]
            {
                Camera("QiqiCamera0", new Vector3(X - 7f, 1.6f, -5.5f), Vector3.zero, false, parent),
                Camera("QiqiCamera1", new Vector3(X - 4f, 1.6f, -5.5f), Vector3.zero, false, parent),
                Camera("QiqiCamera2", new Vector3(X - 2f, 1.6f, -5f), Vector3.zero, false, parent),
            };
            // Qiqi and the cart each get their own animator on a Move bool; both are children of
            // the walker, so they travel with it, and the cart sits 0.6 ahead in x.
            qiqi.QiQiAnimator = BoolAnimator(Node("奇奇", qiqi.transform), "Move");
            qiqi.CartAnimator = BoolAnimator(Node("车", qiqi.transform, new Vector3(0.6f, 0f, 0f)), "Move");
            return qiqi;
        }

        /// <summary>The sell manager with its camera, customers, paths, soda box and register.</summary>
        public static SodaFactorySellManager BuildSellManager(Transform parent)
        {
            SodaFactorySellManager sell = Add<SodaFactorySellManager>("SellManager", parent);
            // The hash component goes on the manager's own object, next to the manager.
            sell.CharacterHash = sell.gameObject.AddComponent<SodaFactorySellCharacterAnimatorHash>();
            // The sell camera stands at the counter's x, 1.5 up and 3.5 back in z.
            sell.SellCamera = Camera("SellCamera", new Vector3(X, 1.5f, -3.5f), Vector3.zero, false, parent);
            sell.CharacterParent = Node("Customers", parent).transform;
            // One customer per Character value, in enum order, created under the manager itself;
            // CharacterParent is a separate empty node under parent.
            sell.Characters = Array.ConvertAll((Character[])Enum.GetValues(typeof(Character)), c => BuildCharacter(c, sell.transform));
            // Enter ends at (X, 0, 1) and Leave starts there, so a customer stands on one spot
            // between arriving and leaving; both paths run in +x and arc 0.2 in z at their middle
            // point.
            sell.EnterPath = Path(parent, "Enter", new Vector3(X - 2f, 0f, 1f), new Vector3(X - 1f, 0f, 1.2f), new Vector3(X, 0f, 1f));
            sell.LeavePath = Path(parent, "Leave", new Vector3(X, 0f, 1f), new Vector3(X + 1f, 0f, 1.2f), new Vector3(X + 2f, 0f, 1f));
            sell.SodaBox = BuildSodaBox(parent);
            sell.CashRegister = BuildCashRegister(parent);
            return sell;
        }

        /// <summary>
        /// Turns each point into a node under parent, keeping the given order; every node gets the
        /// same name, name + "Path". With no points the result is an empty array.
        /// </summary>
        private static Transform[] Path(Transform parent, string name, params Vector3[] points)
        {
            return Array.ConvertAll(points, p => Node(name + "Path", parent, p).transform);
        }

        /// <summary>
        /// A customer prefab (inactive): its animator walks, waits, drinks, ends happy or breathing
        /// fire by DrinkEndBehaviour, pays, and falls sad; the AnimationStateMachine reports the states.
        /// </summary>
        private static SodaFactorySellCharacter BuildCharacter(Character type, Transform parent)
        {
            // The customer starts inactive, so nothing on it runs until it is switched on.
            GameObject go = Node(type.ToString(), parent);
            go.SetActive(false);
            // A 0.8 by 2 by 0.8 box whose center is raised by 1, half its height, so the bottom
            // rests at the feet.
            Collider(go, new Vector3(0.8f, 2f, 0.8f)).center = new Vector3(0f, 1f, 0f);
            SodaFactorySellCharacter character = go.AddComponent<SodaFactorySellCharacter>();
            character.CharacterType = type;
            character.DrinkEndPayTime = 0.5f;
            // Head is 1.6 up, and both the like and the fire effects hang from it.
            character.HeadTransform = Node("Head", go.transform, new Vector3(0f, 1.6f, 0f)).transform;
            character.LikeEffect = Effect("LikeEffect", character.HeadTransform);
            character.FireEffect = Effect("FireEffect", character.HeadTransform);

            Animator animator = go.AddComponent<Animator>();
            animator.defaultState = "待机";
            animator.AddTransition("待机", "走路", If("Walk"));
            animator.AddTransition("走路", "待机", new AnimatorCondition(AnimatorConditionMode.IfNot, "Walk"));
            animator.AddTransition("待机", "期待", If("WaitToDrink"));
            animator.AddTransition("期待", "待机", new AnimatorCondition(AnimatorConditionMode.IfNot, "WaitToDrink"));
            // A null source lets Drink reach 喝汽水 from any state; Sad does the same for 失落 below.
            animator.AddTransition(null, "喝汽水", "Drink");
            // After 喝汽水 the DrinkEndBehaviour value picks the ending: 0 goes to 满足 and 1 to 喷火.
            // Both then lead to 付款 and back to 待机, and any other value matches neither of these
            // two conditions.
            animator.AddTransition("喝汽水", "喝汽水.喝完表现.满足", 2f, new AnimatorCondition(AnimatorConditionMode.Equals, "DrinkEndBehaviour", 0f));
            animator.AddTransition("喝汽水", "喝汽水.喝完表现.喷火", 2f, new AnimatorCondition(AnimatorConditionMode.Equals, "DrinkEndBehaviour", 1f));
            animator.AddTransition("喝汽水.喝完表现.满足", "喝汽水.付款", 1f);
            animator.AddTransition("喝汽水.喝完表现.喷火", "喝汽水.付款", 1f);
            animator.AddTransition("喝汽水.付款", "待机", 1f);
            animator.AddTransition(null, "失落", "Sad");
            // AnimationStateMachine is attached only after every transition is in place.
            animator.AddBehaviour(new AnimationStateMachine());
            // The controller component is linked to the animator built above by hand, on the next
            // line.
            character.CharacterAnimator = go.AddComponent<SodaFactorySellCharacterAnimatorController>();
            character.CharacterAnimator.CharacterAnimator = animator;

            // The hand sits 0.3 to the side, 1.2 up and 0.3 forward, and carries the parents that
            // the soda and its cap are shown on.
            SodaFactorySellCharacterSoda hand = Add<SodaFactorySellCharacterSoda>("Hand", go.transform, new Vector3(0.3f, 1.2f, -0.3f));
            hand.SodaAnimator = Animator(hand.gameObject, "待机", ">喝汽水:Drink");
            hand.SodaParent = Node("SodaParent", hand.transform).transform;
            hand.CapParent = Node("CapParent", hand.transform).transform;
            hand.DrinkTime = 3f;
            hand.WaitToDrinkTime = 1f;
            character.CharacterSoda = hand;
            return character;
        }

        /// <summary>The box (inactive until selling starts): six slots, a soda prefab per bottle and a cap prefab per cap type.</summary>
        private static SodaFactorySellSodaBox BuildSodaBox(Transform parent)
        {
            // The box waits on the counter side, 1 left of X and 0.9 up, and stays inactive until
            // selling starts.
            GameObject go = Node("SodaBox", parent, new Vector3(X - 1f, 0.9f, -1.8f));
            go.SetActive(false);
            SodaFactorySellSodaBox box = go.AddComponent<SodaFactorySellSodaBox>();
            // Six slots are placed 0.2 apart along x from the box origin, so Slot5 is at x 1.0.
            box.SodaParents = new Transform[6];
            for (int i = 0; i < box.SodaParents.Length; i++)
            {
                box.SodaParents[i] = Node("Slot" + i, go.transform, new Vector3(i * 0.2f, 0f, 0f)).transform;
            }
            Transform prefabs = Node("Prefabs", go.transform).transform;
            // One soda prefab per SodaBottleType and one cap per SodaBottleHatType, both in enum
            // order under the Prefabs node; every cap is inactive like the sodas.
            box.SodaItems = Array.ConvertAll((SodaBottleType[])Enum.GetValues(typeof(SodaBottleType)), b => BuildSodaItem(b, prefabs));
            box.Caps = Array.ConvertAll((SodaBottleHatType[])Enum.GetValues(typeof(SodaBottleHatType)), c =>
            {
                SodaCapObject cap = Add<SodaCapObject>(c.ToString(), prefabs);
                cap.CapType = c;
                cap.gameObject.SetActive(false);
                return cap;
            });
            // Both texture arrays follow enum name order, so index i matches the i-th name of
            // SodaBottleBrandTag or SodaBottleUpponTag.
            box.TagBackgroundTextures = Textures<SodaBottleBrandTag>();
            box.TagTextures = Textures<SodaBottleUpponTag>();
            return box;
        }

        /// <summary>
        /// Makes one blank 256 by 256 texture per enum name, named after it, in the order
        /// Enum.GetNames gives; the struct, Enum constraint lets only enum types in.
        /// </summary>
        private static Texture[] Textures<T>() where T : struct, Enum
        {
            return Array.ConvertAll(Enum.GetNames(typeof(T)), n => (Texture)new Texture2D(256, 256) { name = n });
        }

        /// <summary>A soda prefab (inactive): the bottle renderer with liquid, brand and tag materials, and its cap holder.</summary>
        private static SodaFactorySellSodaItem BuildSodaItem(SodaBottleType type, Transform parent)
        {
            SodaFactorySellSodaItem item = Add<SodaFactorySellSodaItem>(type.ToString(), parent);
            item.gameObject.SetActive(false);
            item.BottleType = type;
            Collider(item.gameObject, new Vector3(0.12f, 0.3f, 0.12f)).center = new Vector3(0f, 0.15f, 0f);
            // The bottle renderer gets four materials, named as they stand.
            item.SodaRenderer = Renderer<SkinnedMeshRenderer>("Bottle", item.transform, "pingzi", "yeti", "biaoqian", "pingbiao");
            // The cap holder sits at 0.3, the top of the bottle collider (0.3 tall, centred at
            // 0.15).
            item.CapParent = Node("CapParent", item.transform, new Vector3(0f, 0.3f, 0f)).transform;
            item.ColdAirEffect = Effect("ColdAirEffect", item.transform);
            item.DrinkEffect = Effect("DrinkEffect", item.transform);
            return item;
        }

        /// <summary>The register: its price label, the drawer animator, and the coin manager with its coin pile prefab.</summary>
        private static SodaFactorySellCashRegister BuildCashRegister(Transform parent)
        {
            SodaFactorySellCashRegister register = Add<SodaFactorySellCashRegister>("CashRegister", parent, new Vector3(X + 1.2f, 0.8f, -0.5f));
            // The price label stands 0.4 above the register.
            register.PriceNumber = Add<TextMesh>("PriceNumber", register.transform, new Vector3(0f, 0.4f, 0f));
            // The drawer animator sits on the register object itself and runs on the Open bool.
            register.CashRegisterAnimator = BoolAnimator(register.gameObject, "Open");

            // The coin manager sits under parent, not under the register; only SaveCoinPosition
            // and GetCoinEffect hang from the register, so only they move with it.
            SodaFactorySellCoinManager coins = Add<SodaFactorySellCoinManager>("CoinManager", parent);
            coins.PutCoinPosition = Node("PutCoinPosition", parent, new Vector3(X + 0.3f, 1f, 0.5f)).transform;
            coins.TakeCoinPosition = Node("TakeCoinPosition", parent, new Vector3(X + 0.4f, 0.7f, -1.8f)).transform;
            coins.SaveCoinPosition = Node("SaveCoinPosition", register.transform, new Vector3(0f, 0.1f, 0f)).transform;
            coins.GetCoinEffect = Effect("GetCoinEffect", register.transform);
            coins.Coins = BuildCoinPile(coins.transform);
            register.CoinManager = coins;
            return register;
        }

        /// <summary>The coin pile prefab (inactive): eleven coins (the dearest soda's price) in three stacks, each stack listed top first.</summary>
        private static SodaFactorySellCoins BuildCoinPile(Transform parent)
        {
            GameObject go = Node("Coins", parent);
            go.SetActive(false);
            SodaFactorySellCoins pile = go.AddComponent<SodaFactorySellCoins>();
            // The stack sizes add up to 11, the pile's coin count; changing them changes both the
            // pile and the stacks.
            int[] stackSizes = { 4, 4, 3 };
            List<GameObject> all = new List<GameObject>();
            pile.CoinGroups = new SodaFactorySellCoinGroup[stackSizes.Length];
            for (int s = 0; s < stackSizes.Length; s++)
            {
                SodaFactorySellCoinGroup group = Add<SodaFactorySellCoinGroup>("Stack" + s, go.transform, new Vector3(s * 0.3f, 0f, 0f));
                group.Coins = new List<GameObject>();
                for (int k = 0; k < stackSizes[s]; k++)
                {
                    // Coin names count across all stacks, Coin0 to Coin10, and each coin sits 0.05
                    // above the one before it in its stack.
                    GameObject coin = Node("Coin" + all.Count, group.transform, new Vector3(0f, k * 0.05f, 0f));
                    Collider(coin, new Vector3(0.2f, 0.04f, 0.2f));
                    all.Add(coin);
                    // Inserting at 0 lists each group top first, while all stays bottom-up stack
                    // by stack: for stack 0, Coins ends as Coin3, Coin2, Coin1, Coin0.
                    group.Coins.Insert(0, coin);
                }
                pile.CoinGroups[s] = group;
            }
            // pile.Coins keeps creation order, stack 0 first and bottom coin first in each stack.
            pile.Coins = all.ToArray();
            return pile;
        }

        /// <summary>An animator that stands in 待机 and goes to 动 while the bool is true.</summary>
        private static Animator BoolAnimator(GameObject go, string parameter)
        {
            Animator animator = go.AddComponent<Animator>();
            animator.defaultState = "待机";
            // Only two transitions: 待机 to 动 while the bool is true, and back once it is false.
            animator.AddTransition("待机", "动", If(parameter));
            animator.AddTransition("动", "待机", new AnimatorCondition(AnimatorConditionMode.IfNot, parameter));
            return animator;
        }

        /// <summary>
        /// Shorthand for a condition that holds while the bool parameter is true.
        /// </summary>
        private static AnimatorCondition If(string parameter)
        {
            return new AnimatorCondition(AnimatorConditionMode.If, parameter);
        }
    }
}
