// Stands in for Ninject's modules and binding syntax (Bind<T>().To...().In...Scope().Named(...)).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ninject.Activation;
using Ninject.Planning.Bindings;
using Ninject.Syntax;

namespace Ninject.Modules {
	public abstract class NinjectModule {
		internal readonly List<Binding> Bindings = new List<Binding>();

		public abstract void Load();

		protected BindingBuilder<T> Bind<T>() {
			Binding binding = new Binding(typeof(T));
			Bindings.Add(binding);
			return new BindingBuilder<T>(binding);
		}
	}
}

namespace Ninject.Syntax {
	public class BindingBuilder<T> {
		readonly Binding binding;
		internal BindingBuilder(Binding binding) { this.binding = binding; }

		public BindingBuilder<T> To<TImpl>() where TImpl : T {
			binding.Create = (kernel, context) => kernel.Construct(typeof(TImpl), context);
			return this;
		}
		public BindingBuilder<T> ToSelf() { return To<T>(); }
		public BindingBuilder<T> ToProvider<TProvider>() where TProvider : IProvider<T> {
			binding.Create = (kernel, context) => ((TProvider)kernel.Construct(typeof(TProvider), context)).Create(context);
			return this;
		}
		public BindingBuilder<T> ToConstant<TImpl>(TImpl value) where TImpl : T {
			binding.Create = (kernel, context) => value;
			return this;
		}
		public BindingBuilder<T> InSingletonScope() { binding.Scope = context => binding; return this; }
		public BindingBuilder<T> InScope(Func<IContext, object> scope) { binding.Scope = scope; return this; }
		public BindingBuilder<T> Named(string name) { binding.Name = name; return this; }
	}
}

namespace Ninject.Planning.Bindings {
	internal class Binding {
		internal Binding(Type service) {
			Service = service;
			Create = (kernel, context) => kernel.Construct(service, context);
		}
		internal readonly Type Service;
		internal string Name;
		internal Func<StandardKernel, Context, object> Create;
		internal Func<IContext, object> Scope;
		internal readonly ConditionalWeakTable<object, object> Cache = new ConditionalWeakTable<object, object>();
	}
}

namespace Ninject.Parameters {}
namespace Ninject.Injection {}
