namespace braraVia.SelraTix
{
    // No part built so far calls a member of the project classes; their callers (ScFunctions 008/034
    // selratix_project_*, the project archive 027, Analyse 017 Export, the statistic 009) bring them with their issues.

    /// <summary>
    /// Die Projekte des Projektmanagers.
    /// </summary>
    public static class Projects
    {
    }

    /// <summary>
    /// Die sechs Ordner eines Projekts (Z_PFAD, R_PFAD, S_PFAD, T_PFAD, K_PFAD, M_PFAD).
    /// </summary>
    public class ProjectFolders
    {
    }

    /// <summary>
    /// Ein Projekt des Projektmanagers.
    /// </summary>
    public class Project
    {
    }

    /// <summary>
    /// Die Angaben zu einem Projekt.
    /// </summary>
    public class ProjectInfos
    {
    }
}
