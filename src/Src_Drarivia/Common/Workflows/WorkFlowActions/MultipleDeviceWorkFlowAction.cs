/*
 * Runs the per-device Execute overload in parallel across the workflow's distinct devices. Every
 * failure is wrapped in a DeviceWorkflowException together with its device. After all devices
 * finish, the failures are thrown together as one flattened AggregateException.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using VelleNix;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;
namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract partial class MultipleDeviceWorkFlowAction : DeviceWorkFlowAction
    {
        public override void Execute(WorkFlowExecutionResult result)
        {
            var devices = result.DistinctDevices;

            // The parallel loop runs on a separate task, and the caller blocks on Wait below.
            Task task = Task.Factory.StartNew(() =>
            {
                var exceptions = new ConcurrentQueue<Exception>();
                Parallel.ForEach(devices, d =>
                {
                    // Worker threads take the localization culture so that messages created during
                    // execution are localized.
                    Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                    try
                    {
                        this.Execute(d, result.WorkFlow);
                    }
                    catch (Exception ex)
                    {
                        // A failing device does not stop the other devices. The concurrent queue
                        // accepts failures from several threads at once.
                        exceptions.Enqueue(new DeviceWorkflowException(ex, d));
                    }
                });

                if (exceptions.Count > 0)
                {
                    throw new AggregateException(exceptions);
                }
            });

            try
            {
                task.Wait();
            }
            catch (AggregateException age)
            {
                // Wait wraps the inner AggregateException in another one. Flatten lifts the
                // per-device exceptions to a single level.
                throw age.Flatten();
            }
        }
    }
}
