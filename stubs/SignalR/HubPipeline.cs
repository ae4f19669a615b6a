// Stand-in for the hub pipeline of Microsoft.AspNet.SignalR.Core (SignalR 2 server):
// GlobalHost.HubPipeline.AddModule, HubPipelineModule and the contexts its hooks receive.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AspNet.SignalR.Hubs
{
    public interface IHubPipeline
    {
        void AddModule(HubPipelineModule pipelineModule);
    }

    public class HubDescriptor
    {
        public string Name { get; set; }
    }

    public class MethodDescriptor
    {
        public string Name { get; set; }
        public HubDescriptor Hub { get; set; }
    }

    /// <summary>The hub method call a module sees.</summary>
    public interface IHubIncomingInvokerContext
    {
        MethodDescriptor MethodDescriptor { get; }
    }

    /// <summary>The error a hub method raised.</summary>
    public class ExceptionContext
    {
        public ExceptionContext(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; set; }
    }

    /// <summary>
    /// A module of the hub pipeline: its hooks run around each connect, reconnect, disconnect and
    /// hub method call; an OnBefore hook that answers false skips the step.
    /// </summary>
    public abstract class HubPipelineModule
    {
        protected virtual bool OnBeforeConnect(IHub hub) => true;
        protected virtual void OnAfterConnect(IHub hub) { }
        protected virtual bool OnBeforeReconnect(IHub hub) => true;
        protected virtual void OnAfterReconnect(IHub hub) { }
        protected virtual bool OnBeforeDisconnect(IHub hub, bool stopCalled) => true;
        protected virtual bool OnBeforeIncoming(IHubIncomingInvokerContext context) => true;
        protected virtual void OnIncomingError(ExceptionContext exceptionContext, IHubIncomingInvokerContext invokerContext) { }

        internal bool BeforeConnect(IHub hub) => OnBeforeConnect(hub);
        internal void AfterConnect(IHub hub) => OnAfterConnect(hub);
        internal bool BeforeReconnect(IHub hub) => OnBeforeReconnect(hub);
        internal void AfterReconnect(IHub hub) => OnAfterReconnect(hub);
        internal bool BeforeDisconnect(IHub hub, bool stopCalled) => OnBeforeDisconnect(hub, stopCalled);
        internal bool BeforeIncoming(IHubIncomingInvokerContext context) => OnBeforeIncoming(context);
        internal void IncomingError(ExceptionContext error, IHubIncomingInvokerContext context) => OnIncomingError(error, context);
    }
}

namespace SignalR.Server
{
    using Microsoft.AspNet.SignalR.Hubs;

    internal sealed class InvokerContext : IHubIncomingInvokerContext
    {
        public InvokerContext(string hubName, string methodName)
        {
            MethodDescriptor = new MethodDescriptor { Name = methodName, Hub = new HubDescriptor { Name = hubName } };
        }

        public MethodDescriptor MethodDescriptor { get; }
    }

    internal sealed class Pipeline : IHubPipeline
    {
        private readonly List<HubPipelineModule> _modules = new List<HubPipelineModule>();

        public void AddModule(HubPipelineModule pipelineModule)
        {
            lock (_modules) _modules.Add(pipelineModule);
        }

        private static HubPipelineModule[] Modules
        {
            get
            {
                var pipeline = (Pipeline)Microsoft.AspNet.SignalR.GlobalHost.HubPipeline;
                lock (pipeline._modules) return pipeline._modules.ToArray();
            }
        }

        /// <summary>Runs the modules' OnBefore hooks in order; the step goes on when none answers false.</summary>
        public static bool Before(Func<HubPipelineModule, bool> hook) => Modules.All(hook);

        public static void After(Action<HubPipelineModule> hook)
        {
            foreach (var module in Modules) hook(module);
        }

        /// <summary>Gives the error to every module; a module that throws there is traced and skipped.</summary>
        public static void Error(Exception error, IHubIncomingInvokerContext context)
        {
            foreach (var module in Modules)
            {
                try { module.IncomingError(new ExceptionContext(error), context); }
                catch (Exception ex) { Trace.TraceError("SignalR pipeline module {0}: {1}", module.GetType().Name, ex); }
            }
        }
    }
}
