/*
 * Wraps one native configuration parameter and reads its metadata and value from the engine on
 * every call: name, type, ranges, flags, enum texts and the value itself. Every setter goes
 * through setValueText, so bool, long and double values reach the engine as invariant-culture
 * text. Any nonzero engine result becomes an albetecConfigurationException that carries this
 * parameter. The wrapper owns one native reference, which its owner hands over and destroy
 * releases.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace albetec
{
    partial class albetecConfigurationParameterImp : albetecConfigurationParameter
    {
        /// <summary>
        /// Null after destroy; nothing here checks for that before calling the engine.
        /// </summary>
        private unsafe albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* nativeParameter;

        /// <summary>
        /// Takes over one reference on the native parameter; destroy releases it.
        /// </summary>
        internal unsafe albetecConfigurationParameterImp(albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* parameter) {
            nativeParameter = parameter;
        }

        /// <summary>
        /// Drops the reference on the native parameter; a second call does nothing.
        /// </summary>
        unsafe private void destroy() {
            // The field is nulled before the release, so a repeated destroy passes null rather
            // than releasing twice.
            albetec_native___sort_ALBETEC_NATIVE_CONFIGURATION_PARAMETER* temp = nativeParameter;
            nativeParameter = null;
            albetecSystemImp.releaseObject(temp);
        }

        private void check(long result) {
            if (result != 0) {
                // The parameter is the exception's fourth argument; the endpoint and codec slots
                // are null.
                throw new albetecConfigurationException(NativeMethods.nativeConfigurationErrorToManagedError(result), null, null, this);
            }
        }

        /// <summary>
        /// The one path every setter takes to write a value, which the engine receives as text.
        /// </summary>
        unsafe private void setValueText(string value) {
            pb___sort_PB_STRING* str = NativeMethods.managedStringToNativeString(value);
            long result = NativeMethods.albetecNativeConfigurationParameterSetValue(nativeParameter, str);
            // Released before the check, so the native string is freed whether or not the value
            // was accepted.
            albetecSystemImp.releaseObject(str);
            check(result);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override unsafe bool getBoolValue() {
            int value = 0;
            // Any nonzero value from the engine reads as true.
            check(NativeMethods.albetecNativeConfigurationParameterBoolValue(nativeParameter, &value));
            return value != 0;
        }

        public override unsafe string getDescription() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterDescription(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe double getDoubleMax() {
            double value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterRealMax(nativeParameter, &value));
            return value;
        }

        public override unsafe double getDoubleMin() {
            double value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterRealMin(nativeParameter, &value));
            return value;
        }

        public override unsafe double getDoubleValue() {
            double value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterRealValue(nativeParameter, &value));
            return value;
        }

        public override unsafe string getEnumDescription(string enumValue) {
            pb___sort_PB_STRING* value = NativeMethods.managedStringToNativeString(enumValue);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationParameterEnumDescription(nativeParameter, value, &str);
            albetecSystemImp.releaseObject(value);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getEnumFriendly(string enumValue) {
            pb___sort_PB_STRING* value = NativeMethods.managedStringToNativeString(enumValue);
            pb___sort_PB_STRING* str = null;
            long result = NativeMethods.albetecNativeConfigurationParameterEnumFriendly(nativeParameter, value, &str);
            albetecSystemImp.releaseObject(value);
            check(result);
            return albetecSystemImp.takeString(str);
        }

        public override unsafe List<string> getEnumValues() {
            pb___sort_PB_VECTOR* vector = null;
            check(NativeMethods.albetecNativeConfigurationParameterEnumValues(nativeParameter, &vector));
            return albetecSystemImp.takeStrings(vector);
        }

        public override unsafe albetecParameterFlags getFlags() {
            long flags = 0;
            check(NativeMethods.albetecNativeConfigurationParameterFlags(nativeParameter, &flags));
            // The native flags number is cast bit for bit to the flags enum.
            return (albetecParameterFlags) flags;
        }

        public override unsafe string getFriendly() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterFriendly(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getGroup() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterGroup(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe long getGroupIndex() {
            long value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterGroupIndex(nativeParameter, &value));
            return value;
        }

        public override unsafe long getLongMax() {
            long value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterIntMax(nativeParameter, &value));
            return value;
        }

        public override unsafe long getLongMin() {
            long value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterIntMin(nativeParameter, &value));
            return value;
        }

        public override unsafe long getLongValue() {
            long value = 0;
            check(NativeMethods.albetecNativeConfigurationParameterIntValue(nativeParameter, &value));
            return value;
        }

        /// <summary>
        /// The native parameter gives its name as a number; the engine turns that into the text.
        /// </summary>
        public override unsafe string getName() {
            long name = 0;
            check(NativeMethods.albetecNativeConfigurationParameterName(nativeParameter, &name));
            // The string the engine returns for the number is what takeString turns into the
            // result.
            return albetecSystemImp.takeString(NativeMethods.albetecNativeConfigurationParameterNameToString(name));
        }

        public override unsafe albetecParameterPresence getPresence() {
            long presence = 0;
            check(NativeMethods.albetecNativeConfigurationParameterPresence(nativeParameter, &presence));
            // The native presence number is mapped to the managed enum.
            return NativeMethods.nativeParameterPresenceToManagedPresence(presence);
        }

        public override unsafe string getRange() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterRange(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe albetecParameterType getType() {
            long type = 0;
            check(NativeMethods.albetecNativeConfigurationParameterType(nativeParameter, &type));
            // The native type number is mapped to the managed enum.
            return NativeMethods.nativeParameterTypeToManagedType(type);
        }

        public override unsafe string getValue() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterValue(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        public override unsafe string getValueHint() {
            pb___sort_PB_STRING* str = null;
            check(NativeMethods.albetecNativeConfigurationParameterValueHint(nativeParameter, &str));
            return albetecSystemImp.takeString(str);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public override bool isHidden() {
            // Asks the engine for the flags on each call and tests only the Hidden bit.
            return (getFlags() & albetecParameterFlags.Hidden) != 0;
        }

        public override void setBoolValue([MarshalAs(UnmanagedType.U1)] bool value) {
            // Always the lowercase texts "true" or "false".
            setValueText(value ? "true" : "false");
        }

        public override unsafe void setDefault() {
            check(NativeMethods.albetecNativeConfigurationParameterSetDefault(nativeParameter));
        }

        public override void setDoubleValue(double value) {
            // "R" with the invariant culture writes a text that parses back to the same double
            // with a dot separator; for example, 2.5 is written as "2.5" even under a culture that
            // uses commas.
            setValueText(value.ToString("R", CultureInfo.InvariantCulture));
        }

        public override void setLongValue(long value) {
            // The invariant culture keeps the text plain; for example, -42 is written as "-42".
            setValueText(value.ToString(CultureInfo.InvariantCulture));
        }

        public override void setValue(string value) {
            // The text goes through unchanged, and the engine decides whether it fits the
            // parameter's type and range.
            setValueText(value);
        }
    
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing) {
                try {
                    // base.Dispose runs in the finally even if destroy throws.
                    destroy();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // The native reference is not released on the finalizer path.
                base.Dispose(false);
            }
        }
    }
}
