using System;
using System.Collections.Generic;
using System.Windows;
using XUtils.DirsAndFiles;
using XUtils.Others;
using XUtils.Setup;
using XUtils.Xml;

namespace XUtils.Profile
{
  /// <summary>
  /// Uchovava nastaveni celeho programu
  /// </summary>
  public class ProfilesSetup
  {
    /// <summary>
    /// true ... profily jsou povoleny
    /// </summary>
    public bool Enable { get; set; }

    /// <summary>
    /// true ... dialog se ukazuje vzdy po startu
    /// </summary>
    public bool ShowAlways;

    /// <summary>
    /// Posledni nactene nastaveni
    /// </summary>
    public string ProfileLast = "Vychozi"; // pouzivat profileName
  }

  /// <summary>
  /// Uchovani vlastnosti jednoho profilu 
  /// </summary>
  public class OneProfileSetup
  {
    [System.Xml.Serialization.XmlIgnore]
    public string DirName { get; set; }

    [System.Xml.Serialization.XmlElement("Name")]
    public string Name { get; set; }

    [System.Xml.Serialization.XmlElement("Note")]
    public string Note { get; set; }


    /// <summary>
    /// Textova reprezentace
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      // Example: Name "Work", Note "home" gives "Work (home)"; a blank Note gives just "Work".
      return Name + ((!string.IsNullOrWhiteSpace(Note)) ? " (" + Note + ")" : string.Empty);
    }
  }

  /// <summary>
  /// Utility pro spravu konfiguraci sady nastaveni
  /// </summary>
  public class ProfileUtils01
  {
    #region Constants

    /// <summary>
    /// Defaultni profil ... pouzije se pokud nebude v main app nastavani vlastnosti ProfilesUtilsData
    /// </summary>
    public const string Default = "Vychozi"; // musi by same pro jmeno profilu i pro adresar profilu

    private const string GlobalProfileSetupFileName = "ProfilesSetup"; // s tecou
    private const string OneProfileSetupFileName = "ProfileSetup.xml"; // jeden profil

    public const string profileNewTyepA = "Zcela čistý";
    public const string profileNewTyepB = "Kopie nastaveného";

    #endregion



    #region private data 

    /// <summary>
    /// Base dir, pouze cesta bez nazvu adresare profilu
    /// </summary>
    private string dirBase = string.Empty;

    /// <summary>
    /// Default profile settings
    /// </summary>
    private OneProfileSetup ProfileDefault = new OneProfileSetup() { DirName = Default, Name = Default };

    /// <summary>
    /// Seznam profilu
    /// </summary>
    private List<OneProfileSetup> profiles = new List<OneProfileSetup>();

    /// <summary>
    /// Reference to select dialog
    /// </summary>
    private DlgProfile dlgProfile = null;

    /// <summary>
    /// Globalni nastaveni profilu
    /// </summary>
    SetupWrapper<ProfilesSetup> setup = new SetupWrapper<ProfilesSetup>(true) { FileName = GlobalProfileSetupFileName };

    private bool initOK = false;

    #endregion

    /// <summary>
    /// Returns false on cancel, with nothing saved; on OK it stores the chosen profile as
    /// ProfileLast, saves the global settings and, with useNewProfileNow, makes it the actual one.
    /// </summary>
    public bool Select(Window owner, bool useNewProfileNow = true)
    {
      dlgProfile = new DlgProfile() { WindowStartupLocation = WindowStartupLocation.CenterScreen };
      if (owner != null)
      {
        dlgProfile.Owner = owner;
      }

      dlgProfile.profileUtils = this;
      dlgProfile.cbProfilesEnable.IsChecked = setup.Items.Enable;
      dlgProfile.cbShowAlways.IsChecked = setup.Items.ShowAlways;
      // The dialog must exist before this call because it fills the combo box.
      UpdateListOfProfiles(true);

      dlgProfile.gbNew.IsEnabled = dlgProfile.gbDelete.IsEnabled =
      dlgProfile.gbSelection.IsEnabled = setup.Items.Enable;

      if (dlgProfile.ShowDialog() == false)
        return false;

      // Assumes a profile is selected; UpdateListOfProfiles always preselects one.
      OneProfileSetup selected = (OneProfileSetup)dlgProfile.cbProfiles.SelectedItem;
      setup.Items.ProfileLast = selected.Name;

      SaveSettings(false);
      // The chosen profile is used from now on, unless the caller restarts instead.
      if (useNewProfileNow)
        UpdateListOfProfiles(false);
      dlgProfile = null;

      return true;
    }

    #region Podpurne metody

    public void Init(Window owner, string dirBaseIn, string profileName = null)
    {
      // Runs once per instance; later calls with a different folder are ignored.
      if (initOK)
        return;

      setup.LocationType = SpecialDirs.EnumLocationType.InPath;
      dirBase = setup.InPath = dirBaseIn;
      // The global settings file is read from the base folder itself, not from a profile folder.
      setup.LoadOrCreate(false);

      if (setup.Items.ShowAlways == true)
      {
        Select(owner);
      }
      else
      {
        UpdateListOfProfiles(false, profileName);
      }

      initOK = true;
    }

    /// <summary>
    /// Vytvori novy profil 
    /// </summary>
    public void Create(string type, string name, string note)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        MessageBox.Show("Neni platny nazev profilu!", "Novy profil");
        return;
      }

      OneProfileSetup ps = new OneProfileSetup() { Name = name, Note = note };

      // Adresar zde uchovavany se musi krom musi vyjimecne ok
      ps.DirName = Cestina01.RemoveDiacritism(name); // Odstrani diakriticka znamenka
      // The folder name is the name without diacritics and spaces, so "Můj profil" and "Muj
      // Profil" map to different folders but "Můj profil" and "Mujprofil" would clash; uniqueness
      // is checked on the folder name, not the display name.
      ps.DirName = System.Text.RegularExpressions.Regex.Replace(ps.DirName, " ", ""); // mezery

      // Kontrola jestli jiz takyy nazev existuje
      if (profiles.Find(item => item.DirName == ps.DirName) != null)
      {
        MessageBox.Show("Profil s timto nazvem jiz existuje!", "Novy profil");
        return;
      }

      // vytvor adresar
      string dir = System.IO.Path.Combine(dirBase, ps.DirName);
      System.IO.Directory.CreateDirectory(dir);

      // pouze nastaveni
      if (type == profileNewTyepB)
      {
        // Copies the active profile folder into the new one, including subfolders.
        Dirs.DirectoryCopy(System.IO.Path.Combine(dirBase, ProfileActualDir), dir, true);
      }

      // Serializace
      XmlSerialization.ClassToXmlFile(dir, OneProfileSetupFileName, ps);

      // aktualizuj nabidku profilu
      UpdateListOfProfiles(true);
    }

    /// <summary>
    /// Odstrani vybrany profil
    /// </summary>
    public void Remove()
    {
      // jen aktualne vyberany profil
      OneProfileSetup ps = (OneProfileSetup)dlgProfile.cbProfiles.SelectedItem;

      // nelze odstranit default profil a ten co je prave pouzit
      if (ps.Name == Default || ps.Name == ProfileActual.Name)
      {
        MessageBox.Show("Profil 'Vychozi' nebo prave aktivni nelze odstranit!", "Odstraneni profilu");
        return;
      }

      // Odstranit adresar
      string dir = System.IO.Path.Combine(dirBase, ps.DirName);
      // Deletes recursively with no confirmation and no recovery.
      System.IO.Directory.Delete(dir, true);

      // aktualizuj nabidku profilu
      UpdateListOfProfiles(true);
    }

    #endregion

    #region Select and restart

    public void SelectAndAppRestart(Window windows)
    {
      if (Select(windows, false) == false)
        return;

      // Starts a new instance before shutting down so the chosen profile is loaded at its start.
      System.Diagnostics.Process.Start(Environment.ProcessPath);
      Application.Current.Shutdown();
    }

    #endregion

    #region Private Metody

    public bool ButtonSettngSaveEnable()
    {
      // test jestli se neco zmenilo
      if ((dlgProfile.cbProfilesEnable.IsChecked.Value == setup.Items.Enable) &&
          (dlgProfile.cbShowAlways.IsChecked.Value == setup.Items.ShowAlways))
        return false;
      else
        return true;
    }

    /// <summary>
    /// Ulozit globalni nastveni
    /// </summary>
    public void SaveSettings(bool restart = true)
    {
      setup.Items.ShowAlways = dlgProfile.cbShowAlways.IsChecked.Value;
      setup.Items.Enable = dlgProfile.cbProfilesEnable.IsChecked.Value;

      // With profiles disabled the last profile is reset so the next start uses the default.
      if (!setup.Items.Enable)
      {
        setup.Items.ProfileLast = Default;
      }

      setup.Save();

      if (restart == false)
        return;

      System.Diagnostics.Process.Start(Environment.ProcessPath);
      Application.Current.Shutdown();
    }

    private void UpdateListOfProfiles(bool toConmboBox, string profileName = null)
    {
      // Smaz stare seznamy
      profiles.Clear();

      // Vsechna setupData v adresarich
      OneProfileSetup osp = null;
      // The base folder exists: Init's setup.LoadOrCreate writes the settings file into it when missing.
      foreach (var dir in System.IO.Directory.GetDirectories(dirBase))
      {
        osp = null;
        if (System.IO.File.Exists(System.IO.Path.Combine(dir, OneProfileSetupFileName)))
        {
          osp = XmlSerialization.XmlFileToClass<OneProfileSetup>(dir, OneProfileSetupFileName);
        }

        // default v pripade neexistence
        if (osp == null && System.IO.Path.GetFileNameWithoutExtension(dir) != Default)
        {
          osp = new OneProfileSetup() { Name = System.IO.Path.GetFileNameWithoutExtension(dir) };
        }

        if (osp != null)
        {
          osp.DirName = System.IO.Path.GetFileNameWithoutExtension(dir);
          profiles.Add(osp);
        }
      }

      // an emty try change set and add
      if (profiles.Find(item => item.Name == ProfileDefault.Name) == null)
      {
        profiles.Insert(0, ProfileDefault);
      }

      // An explicit profileName takes priority over ProfileLast; with profiles disabled the
      // default always wins.
      ProfileActual = null;
      if (!string.IsNullOrWhiteSpace(profileName))
      {
        ProfileActual = profiles.Find(item => item.Name == profileName);
      }
      else
      if (!string.IsNullOrWhiteSpace(setup.Items.ProfileLast))
      {
        ProfileActual = profiles.Find(item => item.Name == setup.Items.ProfileLast);
      }

      // Neni nastaven nebo neexistuje, tak je to setDefault
      if (setup.Items.Enable == false || ProfileActual == null)
      {
        ProfileActual = ProfileDefault;
      }

      if (toConmboBox)
      {
        // Aktualizace v GUI comboboxu
        dlgProfile.cbProfiles.ItemsSource = null;
        dlgProfile.cbProfiles.ItemsSource = profiles;
        dlgProfile.cbProfiles.SelectedItem = ProfileActual;
      }
    }

    #endregion

    #region Public

    public OneProfileSetup ProfileActual { get; private set; }

    public string ProfileActualName
    {
      get
      {
        // Duplicates the fallback rule in UpdateListOfProfiles so the result is the default even
        // before Init.
        if (setup.Items.Enable == false || ProfileActual == null)
          return ProfileDefault.Name;
        else
          return ProfileActual.Name;
      }
    }

    public string ProfileActualDir
    {
      get
      {
        if (setup.Items.Enable == false || ProfileActual == null)
          return ProfileDefault.DirName;
        else
          return ProfileActual.DirName;
      }
    }

    public SpecialDirs.EnumLocationType ProfileActualExtLoc
    {
      get
      {
        return SpecialDirs.EnumLocationType.InPath;
      }
    }

    /// <summary>
    /// Full path of the active profile folder, for example base "C:\App" and dir "Work" give
    /// "C:\App\Work".
    /// </summary>
    public string ProfileActualExtDir
    {
      get
      {
        return System.IO.Path.Combine(dirBase, ProfileActualDir);
      }
    }

    #endregion
  }
}
