using System;
using UnityEngine;

namespace Soda
{
    /// <summary>
    /// Holds the factory stations. Starting a station stops the one before it, sends the pot along
    /// its path to the new station and starts that station once the pot has arrived.
    /// </summary>
    public class SodaFactoryMachineManager : MonoBehaviour
    {
        /// <summary>
        /// Seconds the pot takes to travel to the next station.
        /// </summary>
        private const float POT_MOVE_TIME = 2f;

        /// <summary>
        /// Every station of the factory; each is found by its MachineType.
        /// </summary>
        public SodaMachineBase[] Machines;

        private SodaMachineBase _currentMachine;

        /// <summary>
        /// Puts every station back in its starting state.
        /// </summary>
        public void InitAllMachine()
        {
            for (int i = 0; i < Machines.Length; i++)
            {
                Machines[i].InitMachine();
            }
        }

        /// <summary>
        /// Starts the station whose MachineType matches. The station starts when the pot reaches
        /// it, so the pot is in place for the station's first step.
        /// </summary>
        public void StartMachine(Machine machine)
        {
            SodaMachineBase next = Array.Find(Machines, (x) => { return x.MachineType == machine; });

            if (_currentMachine != null)
            {
                _currentMachine.StopMachine();
            }
            _currentMachine = next;

            Singleton<SodaFactoryPotController>.Instance.TweenPotToNextMachine(machine, POT_MOVE_TIME, next.StartMachine);
        }
    }
}
