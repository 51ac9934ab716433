// Stands in for Ninject's kernel: a small working constructor-injection container.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Modules;
using Ninject.Planning.Bindings;

namespace Ninject {
	public interface INinjectSettings {}

	public interface IKernel {
		object Get(Type service);
	}

	public static class ResolutionExtensions {
		public static T Get<T>(this IKernel kernel) { return (T)kernel.Get(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Parameter)]
	public class NamedAttribute : Attribute {
		public NamedAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public class ActivationException : Exception {
		public ActivationException(string message) : base(message) {}
	}

	public class StandardKernel : IKernel {
		readonly Dictionary<(Type, string), Binding> bindings = new Dictionary<(Type, string), Binding>();

		/// <summary>
		/// The settings argument is not read here, whereas Ninject's kernel applies it.
		/// </summary>
		public StandardKernel(INinjectSettings settings, params NinjectModule[] modules) {
			foreach (NinjectModule module in modules) {
				module.Load();
				// A later binding for the same service and name replaces the earlier one here,
				// whereas Ninject keeps both and reports the request as ambiguous.
				foreach (Binding b in module.Bindings) bindings[(b.Service, b.Name)] = b;
			}
		}

		public object Get(Type service) { return Resolve(service, null, null, null); }

		object Resolve(Type service, string name, Target target, Context parent) {
			if (service == typeof(IKernel)) return this;
			Binding binding;
			if (!bindings.TryGetValue((service, name), out binding)) {
				if (name != null || !SelfBindable(service))
					throw new ActivationException("No binding for " + Chain(service, name, parent));
				bindings[(service, null)] = binding = new Binding(service);
			}
			Context context = new Context(binding, new Request(target, parent));
			object scope = binding.Scope == null ? null : binding.Scope(context);
			object instance;
			if (scope != null && binding.Cache.TryGetValue(scope, out instance)) return instance;
			for (Context c = parent; c != null; c = c.Parent)
				if (c.Binding == binding) throw new ActivationException("Circular dependency: " + Chain(service, name, parent));
			instance = binding.Create(this, context);
			if (scope != null) binding.Cache.AddOrUpdate(scope, instance);
			return instance;
		}

		internal object Construct(Type type, Context context) {
			ConstructorInfo[] ctors = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).ToArray();
			if (ctors.Length == 0) throw new ActivationException("No public constructor on " + Chain(type, null, context));
			// The longest fully resolvable constructor; failing that the longest, so the error names what is missing.
			ConstructorInfo ctor = ctors.FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType, NameOf(p)))) ?? ctors[0];
			object[] args = ctor.GetParameters().Select(p => Resolve(p.ParameterType, NameOf(p), new Target(p.ParameterType), context)).ToArray();
			return ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		bool CanResolve(Type type, string name) {
			return type == typeof(IKernel) || bindings.ContainsKey((type, name)) || name == null && SelfBindable(type);
		}

		static bool SelfBindable(Type t) {
			return !t.IsInterface && !t.IsAbstract && !t.IsValueType && t != typeof(string) && !t.ContainsGenericParameters;
		}

		static string NameOf(ParameterInfo p) {
			NamedAttribute named = p.GetCustomAttribute<NamedAttribute>();
			return named == null ? null : named.Name;
		}

		static string Chain(Type service, string name, Context parent) {
			string s = service.FullName + (name == null ? "" : " named \"" + name + "\"");
			for (Context c = parent; c != null; c = c.Parent) s += " <- " + c.Binding.Service.FullName;
			return s;
		}
	}
}
