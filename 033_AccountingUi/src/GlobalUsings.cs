// The forms of this part name the application settings as ApllicationSettings.APPSettings (115 callers):
// ApllicationSettings is the AccountingDal (015) namespace that holds APPSettings.
global using ApllicationSettings = AccountingDal.Settings.ApllicationSettings;
