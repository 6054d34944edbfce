using System;
using System.Collections.Generic;

using BradaTia.FieldBus.Profibus.Devices.Params;

namespace BradaTia.FieldBus.Profibus.Devices
{    /// <summary>
    /// Defines unit relations between the unit params and the list of the params 
    /// that is about to be involved in unit changes.
    /// </summary>
    internal class UnitRelation : IDisposable
    {

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="UnitRelation"/> class from the specified name,
        /// unit parameter and list of parameters.
        /// </summary>
        /// <param name="name">name.</param>
        /// <param name="unitPara">Unit parameter.</param>
        /// <param name="paras">Parameters.</param>
        public UnitRelation(string name, Param unitPara, List<Param> paras)
        {
            this.name = name;
            this.unitParam = unitPara;
            // The list is kept by reference, not copied; Dispose clears it, which empties the
            // caller's list as well.
            this.parameters = paras;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases all resources used by the <see cref="UnitRelation"/>.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~UnitRelation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources used by the <see cref="UnitRelation"/>.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
                return;

            // Only references are dropped; the unit param and the listed params are not disposed
            // here. The finalizer path only sets the flag.
            if (disposing)
            {
                name = null;
                unitParam = null;

                if (parameters != null)
                {
                    parameters.Clear();
                    parameters = null;
                }
            }

            isDisposed = true;
        }

        #endregion

        #region Fields

        // Disposed flag
        private bool isDisposed = false;

        /// <summary>
        /// The name of the unit relation.
        /// </summary>
        private string name = null;

        /// <summary>
        /// The unit param.
        /// </summary>
        private Param unitParam = null;

        /// <summary>
        /// The List of params.
        /// </summary>
        private List<Param> parameters = null;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// Gets the unit param.
        /// </summary>
        public Param UnitParam
        {
            get
            {
                return unitParam;
            }
        }

        /// <summary>
        /// Null after Dispose, and empty if the caller cleared the list passed to the constructor.
        /// </summary>
        public List<Param> Parameters
        {
            get
            {
                return parameters;
            }
        }

        #endregion
    }
}
