/*
 * Builds a value lazily from the current service locator. After ServiceLocator.Current is replaced
 * by a different instance, the next access rebuilds it.
 */
using System;
using CommonServiceLocator;

namespace jalneLio.Common
{
	public class ResetLazyServiceLocator<T>
	{
		private readonly Func<IServiceLocator, T> initializationFunc;
		private IServiceLocator savedServiceLocator;
		private Lazy<T> savedInstanceFactory;

		private Lazy<T> CurrentInstance
		{
			get
			{
				// Compared by reference, so only a different locator instance triggers a fresh
				// Lazy.
				if (ServiceLocator.Current != savedServiceLocator)
				{
					savedServiceLocator = ServiceLocator.Current;
					savedInstanceFactory = new Lazy<T>(() => initializationFunc(savedServiceLocator));
					return savedInstanceFactory;
				}

				return savedInstanceFactory;
			}
		}

		public ResetLazyServiceLocator(Func<IServiceLocator, T> initializationFunc)
		{
			this.initializationFunc = initializationFunc;
		}


		public T Value => CurrentInstance.Value;
	}
}
