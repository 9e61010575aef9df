// Stand-in for the native COM component, which these machines lack, and for the runtime's part of COM
// events, which Mono lacks. The component is a connectable object built of unmanaged objects whose vtables
// point to delegates, so that the runtime sees it as a COM object; Events<T> creates an event provider as the
// runtime does when a caller casts a COM object to an _Event interface.
namespace BelriVik.Stubs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    public sealed class ComponentStandIn : WebSocketConnect
    {
        private const int S_OK = 0;
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        private delegate int QueryInterfaceMethod(IntPtr self, ref Guid iid, out IntPtr result);
        private delegate int CountMethod(IntPtr self);
        private delegate int PointerMethod(IntPtr self, IntPtr argument);
        private delegate int FindConnectionPointMethod(IntPtr self, ref Guid iid, out IntPtr point);
        private delegate int AdviseMethod(IntPtr self, IntPtr sink, out int cookie);
        private delegate int UnadviseMethod(IntPtr self, int cookie);

        // Every unmanaged object of every stand-in is kept for the process's life, and so are the vtables
        // and the delegates they point to: a runtime wrapper may call Release on its object at any time.
        private static readonly List<Delegate> methods = new List<Delegate>();
        private static readonly Dictionary<IntPtr, ComponentStandIn> owners = new Dictionary<IntPtr, ComponentStandIn>();
        private static readonly Dictionary<IntPtr, Type> sourceOfPoint = new Dictionary<IntPtr, Type>();
        private static readonly Dictionary<IntPtr, int> references = new Dictionary<IntPtr, int>();

        // IUnknown, then IConnectionPointContainer: EnumConnectionPoints, FindConnectionPoint.
        private static readonly IntPtr containerVtable = Vtable(
            new QueryInterfaceMethod(QueryInterface), new CountMethod(AddRef), new CountMethod(Release),
            new PointerMethod(NotImplemented), new FindConnectionPointMethod(FindConnectionPoint));

        // IUnknown, then IConnectionPoint: GetConnectionInterface, GetConnectionPointContainer, Advise,
        // Unadvise, EnumConnections.
        private static readonly IntPtr pointVtable = Vtable(
            new QueryInterfaceMethod(QueryInterface), new CountMethod(AddRef), new CountMethod(Release),
            new PointerMethod(NotImplemented), new PointerMethod(NotImplemented), new AdviseMethod(Advise),
            new UnadviseMethod(Unadvise), new PointerMethod(NotImplemented));

        private readonly Dictionary<Guid, IntPtr> points = new Dictionary<Guid, IntPtr>();
        private readonly Dictionary<Type, SortedDictionary<int, object>> sinks = new Dictionary<Type, SortedDictionary<int, object>>();
        private int lastCookie;

        public ComponentStandIn(params Type[] sourceInterfaces)
        {
            IntPtr container = Create(containerVtable, null);
            foreach (Type source in sourceInterfaces)
            {
                points[source.GUID] = Create(pointVtable, source);
                sinks[source] = new SortedDictionary<int, object>();
            }
            ComObject = Marshal.GetObjectForIUnknown(container);
        }

        public object ComObject { get; }

        /// <summary>
        /// A new provider is created on every call here, unlike the .NET runtime, which keeps one
        /// event provider per COM object and event interface and returns it again on later casts.
        /// </summary>
        public static T Events<T>(object comObject)
        {
            var attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ComEventInterfaceAttribute));
            return (T)Activator.CreateInstance(attribute.EventProvider, comObject);
        }

        public void Raise<TSink>(Action<TSink> call)
        {
            foreach (object sink in sinks[typeof(TSink)].Values.ToList())
            {
                call((TSink)sink);
            }
        }

        public int Advised<TSink>()
        {
            SortedDictionary<int, object> advised;
            return sinks.TryGetValue(typeof(TSink), out advised) ? advised.Count : 0;
        }

        private static IntPtr Vtable(params Delegate[] slots)
        {
            methods.AddRange(slots);
            IntPtr vtable = Marshal.AllocHGlobal(IntPtr.Size * slots.Length);
            for (int i = 0; i < slots.Length; i++)
            {
                Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(slots[i]));
            }
            return vtable;
        }

        private IntPtr Create(IntPtr vtable, Type source)
        {
            IntPtr self = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(self, vtable);
            lock (owners)
            {
                owners[self] = this;
                references[self] = 1;
                if (source != null)
                {
                    sourceOfPoint[self] = source;
                }
            }
            return self;
        }

        private static int QueryInterface(IntPtr self, ref Guid iid, out IntPtr result)
        {
            bool isPoint;
            lock (owners)
            {
                isPoint = sourceOfPoint.ContainsKey(self);
            }
            Guid own = isPoint ? typeof(IConnectionPoint).GUID : typeof(IConnectionPointContainer).GUID;
            if (iid != IID_IUnknown && iid != own)
            {
                result = IntPtr.Zero;
                return E_NOINTERFACE;
            }
            AddRef(self);
            result = self;
            return S_OK;
        }

        private static int AddRef(IntPtr self)
        {
            lock (owners)
            {
                return ++references[self];
            }
        }

        /// <summary>
        /// Release here only lowers the count and never frees the object or its table entries at
        /// zero, unlike a usual COM object, which frees itself when its count reaches zero.
        /// </summary>
        private static int Release(IntPtr self)
        {
            lock (owners)
            {
                return --references[self];
            }
        }

        /// <summary>
        /// EnumConnectionPoints, GetConnectionInterface, GetConnectionPointContainer and
        /// EnumConnections all return E_NOTIMPL in this stub, whereas the COM connection-point
        /// interfaces define them to return results.
        /// </summary>
        private static int NotImplemented(IntPtr self, IntPtr argument)
        {
            return E_NOTIMPL;
        }

        private static int FindConnectionPoint(IntPtr self, ref Guid iid, out IntPtr point)
        {
            ComponentStandIn owner;
            lock (owners)
            {
                owner = owners[self];
            }
            if (!owner.points.TryGetValue(iid, out point))
            {
                return CONNECT_E_NOCONNECTION;
            }
            AddRef(point);
            return S_OK;
        }

        private static int Advise(IntPtr self, IntPtr sink, out int cookie)
        {
            SortedDictionary<int, object> advised = SinksOf(self);
            lock (owners)
            {
                cookie = ++owners[self].lastCookie;
            }
            advised.Add(cookie, Marshal.GetObjectForIUnknown(sink));
            return S_OK;
        }

        private static int Unadvise(IntPtr self, int cookie)
        {
            return SinksOf(self).Remove(cookie) ? S_OK : CONNECT_E_NOCONNECTION;
        }

        private static SortedDictionary<int, object> SinksOf(IntPtr point)
        {
            lock (owners)
            {
                return owners[point].sinks[sourceOfPoint[point]];
            }
        }
    }
}
