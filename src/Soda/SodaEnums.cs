namespace Soda
{
    /// <summary>
    /// Stages of the juice line, in the order they are played. Member names are part of the keys
    /// that remember bought items (stage name + item name).
    /// </summary>
    public enum SodaStage
    {
        榨汁阶段,
        灌溉阶段,
        压盖阶段,
        贴标阶段,
        上商标阶段,
    }

    /// <summary>
    /// The item panels SolaSubManager can fill. 装饮料 (asked for by the pour stage) is the bottle
    /// panel 瓶子.
    /// </summary>
    public enum SliderUIType
    {
        贴标签,
        上层商标,
        瓶子,
        水果混合汽水,
        盖盖子,
        装饮料 = 瓶子,
    }

    /// <summary>
    /// Sound effects; the member name is the clip key under "am://Sfx/".
    /// </summary>
    public enum SodaEffectSounds
    {
        // Welcome scene and shared UI
        点击右侧水果,
        点击ui锁头,
        金币栏特效,
        按钮闪亮提示,
        奇奇欢迎时挑跳起,
        物品用完消失,
        // Sugar-water machine
        点击糖块,
        糖块掉落,
        糖浆机左侧机械手升起,
        糖浆机左侧机械手收起,
        糖浆机按钮开,
        糖浆机按钮关,
        糖浆沸腾,
        糖浆机机械臂把锅放下,
        糖浆做完时的闪亮,
        // Seasoning items and stirring
        点击配料,
        香精撒入,
        柠檬放入,
        甜味剂撒入,
        木棒搅拌,
        // Water wheel
        摩天轮转动,
        篮子伸出,
        篮子收回,
        // Filtration machine
        过滤机盖子打开及机械手动作,
        液体倒入过滤机及关上过滤机,
        过滤机过滤,
        过滤机进度指示灯,
        过滤机进度指示灯特效灯亮起,
        过滤机进度指示灯最后一个灯亮起,
        过滤机液体流向制冷机到制冷设备接好,
        // Cooling and pressure machine
        管道转换,
        加压把手,
        拉下加压手闸,
        打开管道开关液体流向混合机,
        // Juice line
        传送带走动,
        榨汁机开盖,
        压榨,
        盖子盖下,
        拖放水果,
        小车机械臂升起,
        放置罐子,
        小车放下机械臂开走,
        点击装瓶机开关按下,
        点击装瓶机开关放开,
        饮料流出,
        释放瓶子,
        按下瓶塞,
        旋转瓶塞,
        粘贴贴纸,
        抚平贴纸,
        点击打勾按钮,
        // Checkout
        推着车子行走,
        兔子刺猬狐狸走来,
        兔子刺猬狐狸走远,
        河马走来,
        河马走远,
        点击汽水,
        兔子得到汽水,
        刺猬得到汽水,
        河马得到汽水,
        狐狸得到汽水,
        兔子得到汽水辣椒,
        刺猬得到汽水辣椒,
        河马得到汽水辣椒,
        狐狸得到汽水辣椒,
        兔子失望,
        刺猬失望,
        河马失望,
        狐狸失望,
        收银台开,
        收银台关,
        点击金币,
        收银台金币收好后闪亮,
    }

    /// <summary>
    /// Spoken guide lines; the member name is the clip key under "am://Voice/".
    /// </summary>
    public enum SodaGuideSounds
    {
        汽水工厂,
        快来买汽水啦汽水来咯,
        嗨我是奇奇欢迎来到汽水工厂,
        先把糖块化成糖浆,
        香料,
        柠檬,
        甜味剂,
        该给糖浆加点清水了,
        把糖浆过滤一下,
        糖浆做好啦,
        现在开始做碳酸水啦先将水冷却,
        加入二氧化碳喝起来会凉凉的哦,
        加入你喜欢的水果就是美味的果汁啦,
        哦啊你的金币不够哦,
        开始包装果汁啦,
        美味的果汁做好啦来喝果汁喽,
        对不起果汁都卖完了,
        // The fruits' names, said when a fruit is picked up
        橙子,
        辣椒,
    }

    /// <summary>
    /// Fruits for the squeezer. The value indexes the per-fruit arrays (SodaManager.SodaFruit,
    /// ColorConfigure.FruitColors).
    /// </summary>
    public enum SodaFruitType
    {
        橙子,
        辣椒,
    }

    /// <summary>
    /// Bottle shapes. The value indexes SolaSubManager.SolaBottles and is reported as value + 1.
    /// </summary>
    public enum SodaBottleType
    {
        瓶子1,
        瓶子2,
        瓶子3,
        瓶子4,
        瓶子5,
        瓶子6,
        瓶子7,
        瓶子8,
        瓶子9,
        瓶子10,
    }

    /// <summary>
    /// Bottle caps, in the order DataCollection.SendBottleHat names them (小熊瓶盖 first).
    /// </summary>
    public enum SodaBottleHatType
    {
        盖子1,
        盖子2,
        盖子3,
        盖子4,
        盖子5,
        盖子6,
        盖子7,
        盖子8,
        盖子9,
        盖子10,
    }

    /// <summary>
    /// Bottle labels. The value indexes the label texture arrays.
    /// </summary>
    public enum SodaBottleBrandTag
    {
        标签1,
        标签2,
        标签3,
        标签4,
        标签5,
        标签6,
        标签7,
        标签8,
        标签9,
        标签10,
    }

    /// <summary>
    /// Stickers put above the label, in the order DataCollection.SendTag names them. The value
    /// indexes the sticker texture arrays.
    /// </summary>
    public enum SodaBottleUpponTag
    {
        爱心,
        蝴蝶结,
        星星,
        小鱼,
        小树,
        太阳,
        铃铛,
        皇冠,
        三叶草,
        粉柠檬片,
    }

    /// <summary>
    /// Scenes; the member name is the scene name LoadingScene loads.
    /// </summary>
    public enum ProjectScene
    {
        欢迎界面,
        汽水主场景,
    }

    /// <summary>
    /// Factory stations, in the order the factory runs them (as the analytics steps go: sugar,
    /// stirring, water, filtering, cooling and pressure).
    /// </summary>
    public enum Machine
    {
        糖浆机,
        搅拌机,
        水车,
        过滤机,
        制冷机,
    }

    /// <summary>
    /// Checkout customers.
    /// </summary>
    public enum Character
    {
        兔子,
        刺猬,
        河马,
        狐狸,
    }

    /// <summary>
    /// Seasoning items put into the pot.
    /// </summary>
    public enum Seasoning
    {
        香料,
        柠檬,
        甜味剂,
    }

    /// <summary>
    /// Swipe direction of a panel.
    /// </summary>
    public enum Direction
    {
        None = 0,
        Up,
        Down,
    }
}
