using System;
using System.Collections.Generic;
using UnityEngine;

namespace FSM
{
    // State machine of one owner: states are registered once, then actions move between them along
    // the events registered with RegistEvent.
    public class FSM<TAction, TState, TOwner>
    {
        private TOwner owner;
        private Dictionary<TState, BaseState<TOwner>> states = new Dictionary<TState, BaseState<TOwner>>();
        private Dictionary<TState, Dictionary<TAction, TState>> events = new Dictionary<TState, Dictionary<TAction, TState>>();
        private bool isEnabled;

        public TState Current_State { get; private set; }

        public FSM(TOwner owner)
        {
            this.owner = owner;
        }

        public void AddState(TState state, BaseState<TOwner> behaviour)
        {
            states[state] = behaviour;
            behaviour.OnInitialize(owner);
        }

        public void RegistEvent(TState from, TAction action, TState to)
        {
            Dictionary<TAction, TState> actions;
            if (!events.TryGetValue(from, out actions))
            {
                actions = new Dictionary<TAction, TState>();
                events[from] = actions;
            }
            actions[action] = to;
        }

        // Enters the first state without leaving any.
        public void Enable(TState state)
        {
            isEnabled = true;
            Enter(state);
        }

        // The current state is left first; the next one is entered when its OnLeave hands on the
        // callback. Before Enable, the first event registered for the action gives the state.
        public void ChangeState(TAction action)
        {
            TState next = default(TState);
            bool found = false;
            Dictionary<TAction, TState> actions;
            if (isEnabled)
            {
                found = events.TryGetValue(Current_State, out actions) && actions.TryGetValue(action, out next);
            }
            else
            {
                foreach (Dictionary<TAction, TState> each in events.Values)
                {
                    if (each.TryGetValue(action, out next)) { found = true; break; }
                }
            }
            if (!found || !states.ContainsKey(next))
            {
                Debug.LogWarning("FSM: no event " + action + " from " + (isEnabled ? Current_State.ToString() : "none"));
                return;
            }

            if (!isEnabled)
            {
                Enable(next);
                return;
            }
            states[Current_State].OnLeave(() => Enter(next));
        }

        private void Enter(TState state)
        {
            Current_State = state;
            states[state].OnEnter(null);
        }
    }

    // One state of an FSM: a component on the owner's object, handed its owner by AddState.
    public class BaseState<TOwner> : MonoBehaviour
    {
        protected TOwner parent;

        public virtual void OnInitialize(TOwner owner)
        {
            parent = owner;
        }

        public virtual void OnEnter(Action callback)
        {
            if (callback != null) callback();
        }

        public virtual void OnStay(Action callback)
        {
            if (callback != null) callback();
        }

        public virtual void OnLeave(Action callback)
        {
            if (callback != null) callback();
        }
    }
}
