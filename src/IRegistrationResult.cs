/*
 * Callbacks reporting registration progress, success, or failure with the causing exception.
 */
using DalreRel.Desktop.Properties;
using System;

namespace DalreRel.Desktop
{
    public interface IRegistrationResult
    {
        void RegProcess();

        void RegSuccess();

        void RegError(Exception exception);
    }
}
