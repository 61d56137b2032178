namespace Soda
{
    /// <summary>
    /// The cap stage under the name SodaMainManager and GameMixStage use for it. It is the same
    /// object as StageOfHatManage (Singleton&lt;StageOfHatManage&gt;.Instance and the Mediator's
    /// GetComponent&lt;StageOfHatManage&gt;() both find it), so it adds nothing.
    /// </summary>
    public class SodaPutHatStageManager : StageOfHatManage
    {
    }
}
