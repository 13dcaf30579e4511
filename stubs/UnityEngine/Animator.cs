// Stand-in for the Unity engine's Animator (not the engine): plays an object's animation states;
// nothing moves here, the animator only keeps the state it was last sent to.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal string m_State;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; } = new RuntimeAnimatorController();

        public void SetTrigger(string name)
        {
            m_State = name;
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            m_State = stateName;
        }
    }
}
