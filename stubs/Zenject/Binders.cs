// Stand-in for Zenject (Extenject): the fluent binding chain (Bind<T>().To<U>().From...().AsSingle().NonLazy()).
using System;

namespace Zenject
{
    internal enum BindSource
    {
        Plain,
        NewComponentOnNewGameObject,
        Instance
    }

    internal sealed class Binding
    {
        public Type Contract;
        public Type Concrete;
        public BindSource Source;
        public object Instance;
        public bool Single;
        public bool NonLazy;
        public object[] Arguments = new object[0];
    }

    public class ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        internal readonly Binding Binding;

        internal ScopeConcreteIdArgConditionCopyNonLazyBinder(Binding binding)
        {
            Binding = binding;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder AsSingle()
        {
            Binding.Single = true;
            return this;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder WithArguments(params object[] args)
        {
            Binding.Arguments = args ?? new object[0];
            return this;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder NonLazy()
        {
            Binding.NonLazy = true;
            return this;
        }
    }

    public class FromBinderGeneric<TConcrete> : ScopeConcreteIdArgConditionCopyNonLazyBinder
    {
        internal FromBinderGeneric(Binding binding) : base(binding)
        {
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromNewComponentOnNewGameObject()
        {
            Binding.Source = BindSource.NewComponentOnNewGameObject;
            return this;
        }

        public ScopeConcreteIdArgConditionCopyNonLazyBinder FromInstance(TConcrete instance)
        {
            Binding.Source = BindSource.Instance;
            Binding.Instance = instance;
            return this;
        }
    }

    public class ConcreteIdBinderGeneric<TContract> : FromBinderGeneric<TContract>
    {
        internal ConcreteIdBinderGeneric(Binding binding) : base(binding)
        {
        }

        public FromBinderGeneric<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Binding.Concrete = typeof(TConcrete);
            return new FromBinderGeneric<TConcrete>(Binding);
        }
    }
}
