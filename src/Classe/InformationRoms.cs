namespace FRLG_WorldMapRepointer.Classe
{
    /// <summary>
    /// Information on the Rom that GestionRom works on.
    /// </summary>
    class InformationRoms
    {
    }
}
