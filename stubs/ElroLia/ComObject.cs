// Stands in for the analysis program ElroLia's COM server: what COM does between the add-in and the program.
// The caller's interfaces are its own copies of the program's type library, so an object here is handed out
// behind a proxy that answers a cast to an interface by the interface's GUID (as QueryInterface does) and
// passes each call on, by name, to the plain object behind it.
using System;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace ElroLia
{
    internal class ComObject : RealProxy, IRemotingTypeInfo
    {
        private readonly object _target;
        private readonly Guid[] _interfaces;

        private ComObject(object target, params string[] interfaces) : base(typeof(MarshalByRefObject))
        {
            _target = target;
            _interfaces = interfaces.Select(g => new Guid(g)).ToArray();
        }

        public static object Create(object target, params string[] interfaces) =>
            new ComObject(target, interfaces).GetTransparentProxy();

        public string TypeName { get; set; }

        public bool CanCastTo(Type fromType, object o) => _interfaces.Contains(fromType.GUID);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            try
            {
                var ret = _target.GetType().GetMethod(call.MethodName).Invoke(_target, call.Args);
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }
}
