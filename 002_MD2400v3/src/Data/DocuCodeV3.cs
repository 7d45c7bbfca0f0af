namespace MD2400v3.Data
{
    /// <summary>
    /// Enum used in docuventile, determines an action
    /// </summary>
    public enum DocuCodeV3 : byte
    {
        /// <summary>
        /// User input: Customer first name
        /// </summary>
        CUSTOMER_FIRSTNAME = 0x01,
        /// <summary>
        /// User input: Customer last name
        /// </summary>
        CUSTOMER_LASTNAME = 0x02,
        /// <summary>
        /// User input: Customer organisation
        /// </summary>
        CUSTOMER_ORGANISATION = 0x03,
        /// <summary>
        /// User input: Customer street and number
        /// </summary>
        CUSTOMER_STREET_NR = 0x04,
        /// <summary>
        /// User input: Customer postalcode
        /// </summary>
        CUSTOMER_POSTALCODE = 0x05,
        /// <summary>
        /// User input: Customer city
        /// </summary>
        CUSTOMER_CITY = 0x06,
        /// <summary>
        /// User input: Customer country
        /// </summary>
        CUSTOMER_COUNTRY = 0x07,
        /// <summary>
        /// User input: Customer mail
        /// </summary>
        CUSTOMER_MAIL = 0x08,
        /// <summary>
        /// User input: Customer phonenumber
        /// </summary>
        CUSTOMER_PHONE = 0x09,
        /// <summary>
        /// User input: Customer contact person
        /// </summary>
        CUSTOMER_CONTACT = 10,
        /// <summary>
        /// Installer info: installer first name
        /// </summary>
        INSTALLER_FIRSTNAME = 11,
        /// <summary>
        /// Installer info: installer last name
        /// </summary>
        INSTALLER_LASTNAME = 12,
        /// <summary>
        /// Installer info: installer organisation
        /// </summary>
        INSTALLER_ORGANISATION = 13,
        /// <summary>
        /// Installer info: installer street and numer
        /// </summary>
        INSTALLER_STREET_NR = 14,
        /// <summary>
        /// Installer info: installer postalcode
        /// </summary>
        INSTALLER_POSTALCODE = 15,
        /// <summary>
        /// Installer info: installer city
        /// </summary>
        INSTALLER_CITY = 16,
        /// <summary>
        /// Installer info: installer country
        /// </summary>
        INSTALLER_COUNTRY = 17,
        /// <summary>
        /// Installer info: installer mail
        /// </summary>
        INSTALLER_MAIL = 18,
        /// <summary>
        /// Installer info: installer phonenumber
        /// </summary>
        INSTALLER_PHONE = 19,
        /// <summary>
        /// Installer info: installer contact person
        /// </summary>
        INSTALLER_CONTACT = 20,
        /// <summary>
        /// Installer info: installer person of technique
        /// </summary>
        INSTALLATION_TECHNICIAN = 21,
        /// <summary>
        /// Installer info: date of installation
        /// </summary>
        INSTALLATION_DATE = 22,
        /// <summary>
        /// Installer info: date of last service
        /// </summary>
        INSTALLATION_LAST_SERVICE = 23,
        /// <summary>
        /// Installer info: QR code of the installation
        /// </summary>
        INSTALLATION_QR = 24,
        /// <summary>
        /// Info: Power consumtion in resting state
        /// </summary>
        INSTALLATION_CONSUMPTION_REST = 25,
        /// <summary>
        /// Info: Power consumtion in alarm state
        /// </summary>
        INSTALLATION_CONSUMPTION_ALARM = 26,
        /// <summary>
        /// Info: Batteries capacity installed
        /// </summary>
        INSTALLATION_BATTERY = 27,
        /// <summary>
        /// Date of last upload
        /// </summary>
        LAST_SEND_PARAMETERS = 28,
        /// <summary>
        /// Installer notes
        /// </summary>
        NOTES_INSTALLER = 29,
        /// <summary>
        /// Event set: alarm
        /// </summary>
        EVENT_ALARM = 30,
        /// <summary>
        /// Event set: fault
        /// </summary>
        EVENT_FAULT = 31,
        /// <summary>
        /// Event set: general fault
        /// </summary>
        EVENT_GENERAL_FAULT = 32,
        /// <summary>
        /// Event set: out of service
        /// </summary>
        EVENT_OUT_SERVICE = 33,
        /// <summary>
        /// Event set: InTest
        /// </summary>
        EVENT_IN_TEST = 34,
        /// <summary>
        /// Event set: alarm for QR's
        /// </summary>
        EVENT_ALARM_QR = 35,
        /// <summary>
        /// Event set: fault for QR's
        /// </summary>
        EVENT_FAULT_QR = 36,
        /// <summary>
        /// Event set: general fault for QR's
        /// </summary>
        EVENT_GENERAL_FAULT_QR = 37,
        /// <summary>
        /// Event set: out of service for QR's
        /// </summary>
        EVENT_OUT_SERVICE_QR = 38,
        /// <summary>
        /// Event set: InTest for QR's
        /// </summary>
        EVENT_IN_TEST_QR = 39,
        /// <summary>
        /// Custom name for a control
        /// </summary>
        CONTROL_NAME = 48,
        /// <summary>
        /// Custom name of a group
        /// </summary>
        TOKEN_GROUP_NAME = 49,
        /// <summary>
        /// notification value such as IP address
        /// </summary>
        ACTION_VALUE = 50,
        /// <summary>
        /// Notes from the user of this device
        /// </summary>
        NOTES = 51,
        /// <summary>
        /// Notes from weldenix
        /// </summary>
        NOTES_WELDENIX = 52,
    }
}
