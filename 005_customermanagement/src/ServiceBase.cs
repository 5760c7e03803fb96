/*
 * Base class for command-line services, plus one static list that all of them share. Program fills
 * the list with Add, then GetNext pops services from the end until the list is empty. Each
 * service's CheckArgs stores the parsed command line in CmdLine and decides whether its Run
 * executes.
 */
using System;
using System.Collections.Generic;
using pelvozo;

namespace customermanagement
{
	public abstract class ServiceBase
	{
		#region Protected Internal Constants

		/// <summary>
		/// Key of the type argument that services such as DefaultMode_Matrix compare against.
		/// </summary>
		protected internal const string TypeParamId = "t";

		#endregion // Protected Internal Constants

        #region Public Members

        public abstract string Name { get; }

        #endregion // Public Members

        #region Protected Internal Members

        protected internal CommandLineParser CmdLine;

        #endregion // Protected Internal Members

        #region Public Methods
        /// <summary>
        /// Verifica se in command line sono presenti argomenti per l'esecuzione del servizio.
        /// </summary>
        public abstract bool CheckArgs(CommandLineParser cmdLine);

        /// <summary>
        /// Esecuzione del servizio.
        /// </summary>
        public abstract void Run();

        #endregion // Public Methods

        #region Public Static Methods

        public static int Count { get { return services.Count; } }

        public static void Add(ServiceBase item)
        {
            // Contains compares with Equals, so unless a service overrides it, only the same
            // instance is skipped.
            if (services.Contains(item))
                return;

            services.Add(item);
        }

        public static void Clear()
        {
            if (services != null)
                services.Clear();
        }

        public static ServiceBase Find(Type type)
        {
            return services.Find(delegate(ServiceBase s)
            {
                // Exact type match: an instance of a subclass of the requested type is not found.
                return s.GetType() == type;
            });
        }

        public static ServiceBase GetNext()
        {
            if (services.Count == 0)
                return null;

            // Last in, first out: the most recently added service comes back first and leaves the
            // list.
            ServiceBase service = services[services.Count - 1];
            services.RemoveAt(services.Count - 1);
            return service;
        }

        #endregion // Public Static Methods


        #region Private Members

		private static readonly List<ServiceBase> services = new List<ServiceBase>();
        #endregion // Private Members
    }
}
