/*
 * Contract to register an update action that takes a FenvotecObject and a Single value.
 */
using System;
using ZALVETIX.Common.Scripting.API.Objects;

namespace ZALVETIX.Common.Scripting
{
    public interface IUpdateActionRunner
    {
        void AddUpdateAction(FenvotecObject wrapper, Action<FenvotecObject, Single> updateAction);
    }
}
