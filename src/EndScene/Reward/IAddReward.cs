using eSavca.Observer;

namespace EndScene.Reward
{
    /// <summary>A reward panel that offers a bonus for a video: Parameters are [int gold, int xp, ChestBoxesType chest].</summary>
    public interface IAddReward
    {
        Pack GetAddRewird();
    }
}
