// Stands in for Ninject.Activation: the activation context and providers.
using System;
using Ninject.Planning.Bindings;

namespace Ninject.Activation {
	/// <summary>
	/// Exposes only Request here; Ninject's IContext also gives the kernel, binding and parameters.
	/// </summary>
	public interface IContext {
		Request Request { get; }
	}

	public interface IProvider<T> {
		object Create(IContext context);
	}

	public class Request {
		internal Request(Target target, IContext parentContext) { Target = target; ParentContext = parentContext; }
		public Target Target { get; }
		public IContext ParentContext { get; }
	}

	public class Target {
		internal Target(Type type) { Type = type; }
		public Type Type { get; }
	}

	internal class Context : IContext {
		internal Context(Binding binding, Request request) { Binding = binding; Request = request; }
		public Request Request { get; }
		internal Binding Binding { get; }
		internal Context Parent { get { return (Context)Request.ParentContext; } }
	}
}
