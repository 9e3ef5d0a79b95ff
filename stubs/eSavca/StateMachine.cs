// Stand-in for the maker's library (eSavca): the state machine (states, their owner, transitions).
using System;
using eSavca.Observer;

namespace eSavca.StateMachine
{
    /// <summary>What an owner calls on its initial state.</summary>
    public interface IBaseState
    {
        void Enable();
        void Enable(Pack data);
    }

    /// <summary>Implemented by the owner of a state machine.</summary>
    public interface IStateObject<T>
    {
        T CurrentState { get; set; }
        T PreviousState { get; set; }
    }

    /// <summary>
    /// A state of TOwner. A transition goes only to a state listed in AvailableStates, else nothing
    /// happens; it sets the owner's PreviousState, runs Disabled on this state, sets CurrentState,
    /// then runs Enabled (or Enabled(Pack)) on the new state.
    /// </summary>
    public abstract class ABaseState<TOwner, TBase, TInterface> : IBaseState
        where TOwner : IStateObject<TInterface>
        where TBase : ABaseState<TOwner, TBase, TInterface>
    {
        protected ABaseState(TOwner item)
        {
            StateOwner = item;
        }

        protected TOwner StateOwner { get; private set; }

        public TBase[] AvailableStates { get; set; }

        public void Enable()
        {
            Enabled();
        }

        public void Enable(Pack data)
        {
            Enabled(data);
        }

        public abstract void Enabled();

        public virtual void Enabled(Pack data)
        {
        }

        public abstract void Disabled();

        protected void GotoState<T>() where T : TBase
        {
            TBase target = Find(typeof(T));
            if (target != null)
                Transit(target, false, default(Pack));
        }

        protected void GotoState<T>(Pack data) where T : TBase
        {
            TBase target = Find(typeof(T));
            if (target != null)
                Transit(target, true, data);
        }

        protected void GotoState(TBase state)
        {
            if (state == null || AvailableStates == null || Array.IndexOf(AvailableStates, state) < 0)
                return;
            Transit(state, false, default(Pack));
        }

        private TBase Find(Type type)
        {
            if (AvailableStates == null)
                return null;
            foreach (TBase s in AvailableStates)
                if (s != null && type.IsInstanceOfType(s))
                    return s;
            return null;
        }

        private void Transit(TBase target, bool withData, Pack data)
        {
            TOwner owner = StateOwner;
            if (owner != null)
                owner.PreviousState = AsInterface(this);
            Disabled();
            if (owner != null)
                owner.CurrentState = AsInterface(target);
            if (withData)
                target.Enabled(data);
            else
                target.Enabled();
        }

        private static TInterface AsInterface(object state)
        {
            return state is TInterface ? (TInterface)state : default(TInterface);
        }
    }
}
