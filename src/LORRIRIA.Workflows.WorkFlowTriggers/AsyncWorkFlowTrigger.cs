/*
 * Raises the Triggered event off the calling thread. OnTriggered drops devices when the trigger is
 * disabled or TestTarget rejects them. It then queues a task that copies the localization culture
 * onto the worker thread before calling the handlers.
 */
using VelleNix;
using System;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public abstract partial class AsyncWorkFlowTrigger : WorkFlowTrigger
    {
        public event EventHandler<DeviceTriggerEventArgs> Triggered;

        protected void OnTriggered(Device d)
        {
            if (!IsEnabled || !TestTarget(d)) return;

            var tmp = Triggered;

            if (tmp != null)
            {
                System.Threading.Tasks.Task.Factory.StartNew(
                    () =>
                    {
                        System.Threading.Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
                        tmp(this, new DeviceTriggerEventArgs(d));
                    }
                );
            }
        }
    }
}
