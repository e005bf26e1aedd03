/*
 * Decides whether the footprint, symbol and STEP files of a released part already exist in three
 * local folders. The release list and a request's zip file names come from the REST API.
 * GetMissingFilenames sorts the zip names by extension into the kinds "footprint", "symbol" and
 * "step" and returns the kinds that have no file. FindMissingFiles then requires a local file for
 * each kind it is given. The per-call kind flags live in _fileTypes, which GetMissingFilenames
 * rebuilds before classifying.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

/// <summary>
///     Responsible the list of components for a complete design containing Mfg SKU, footprint, electrical symbol, 3D model.
/// </summary>
internal class ReleasedRequestsController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(ReleasedRequestsController));

    /// <summary>
    /// Each folder path is stored with a trailing backslash, so file names are appended directly.
    /// For example, "C:\Lib" plus "X" gives "C:\Lib\X".
    /// </summary>
    private readonly string _footprintPath;
    private readonly string _symbolPath;
    private readonly string _stepPath;
    /// <summary>
    /// This maps each kind to whether a matching extension was seen. It is recreated on every
    /// GetMissingFilenames call, so flags never carry over from an earlier list.
    /// </summary>
    private Dictionary<string, bool> _fileTypes;

    public ReleasedRequestsController(string footprintPath, string symbolPath, string stepPath)
    {
        _footprintPath = footprintPath + "\\";
        _symbolPath = symbolPath + "\\";
        _stepPath = stepPath + "\\";
    }

    public ReleaseList GetReleaseList()
    {
        return JsonConvert.DeserializeObject<ReleaseList>(RestEndpoints.GetReleaseSymbolZipFileList());
    }

    public ZipFilenames GetReleaseZipFilenames(int requestId)
    {
        return JsonConvert.DeserializeObject<ZipFilenames>(RestEndpoints.GetReleaseZipFilenames(requestId));
    }

    /// <summary>
    /// An empty name returns false. Wildcard matches are logged; the result depends on one of them
    /// being named "&lt;name&gt;.pcblib" in any case.
    /// </summary>
    public bool FindLocalFootprintFile(string filename)
    {
        if (filename == "") return false;
        var dir = new DirectoryInfo(_footprintPath);
        // The wildcard only narrows the candidates. With "SOIC8", both "SOIC8.PcbLib" and
        // "SOIC8_ALT.pcblib" are listed, but only the first satisfies the exact-name test below.
        // If the folder is missing, GetFiles throws to the caller.
        var files = dir.GetFiles("*" + filename + "*", SearchOption.TopDirectoryOnly);
        foreach (var file in files) Log.Debug($"Matching file: {file.FullName}");
        return files.Any(file => string.Equals(file.Name, filename + ".pcblib", StringComparison.OrdinalIgnoreCase));
    }

    public bool FindLocalSymbolFile(string filename)
    {
        if (filename == "") return false;
        // Unlike the footprint search, any exception here, such as a missing folder, is logged and
        // the method returns false.
        try
        {
            var dir = new DirectoryInfo(_symbolPath);
            var files = dir.GetFiles("*" + filename + "*", SearchOption.TopDirectoryOnly);
            foreach (var file in files) Log.Debug($"Matching file: {file.FullName}");
            return files.Any(file => string.Equals(file.Name, filename + ".schlib", StringComparison.OrdinalIgnoreCase));
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message ?? "");
            Log.Error($"While searching for: {filename}", ex);
        }

        return false;
    }

    public bool FindLocalStepFile(string filename)
    {
        // The STEP file is looked up by exact path with no wildcard search. ".stp" is tried first,
        // then ".step", so "Acme_X1" checks "Acme_X1.stp" and then "Acme_X1.step".
        var stepFile = _stepPath + filename;
        if (File.Exists(stepFile + ".stp")) return true;
        return File.Exists(stepFile + ".step");
    }

    public List<string> GetMissingFilenames(ZipFilenames filelist)
    {
        ResetFileTypes();
        var missingFiles = new List<string>();
        var workList = ConvertReleaseListItems(filelist);
        foreach (var file in workList)
        {
            // The extension is the text after the last dot, upper-cased, so "part.v2.SchLib" gives
            // "SCHLIB". Names with no dot and unknown extensions leave every flag unchanged.
            var extIdx = file.LastIndexOf('.');
            if (extIdx > -1)
                switch (file.Substring(extIdx + 1, file.Length - (extIdx + 1)).ToUpper())
                {
                    case "PCBLIB":
                        _fileTypes["footprint"] = true;
                        break;
                    case "SCHLIB":
                        _fileTypes["symbol"] = true;
                        break;
                    // Both STP and STEP extensions count as the "step" kind.
                    case "STP":
                        _fileTypes["step"] = true;
                        break;
                    case "STEP":
                        _fileTypes["step"] = true;
                        break;
                }
        }

        // The result holds the kinds whose flag is still false. For example, a zip list with only
        // "a.PcbLib" returns "symbol" and "step".
        foreach (var item in _fileTypes)
            if (!item.Value)
                missingFiles.Add(item.Key);
        return missingFiles;
    }

    /// <summary>
    /// Checking stops at the first kind with no local file and returns false. Unrecognised kind
    /// names are skipped, and an empty list returns true.
    /// </summary>
    public bool FindMissingFiles(ReleaseListItems request, List<string> files)
    {
        foreach (var file in files)
            switch (file.ToLower())
            {
                case "footprint":
                    if (!FindLocalFootprintFile(request.FootprintName)) return false;
                    break;
                case "symbol":
                    if (!FindLocalSymbolFile(request.SymbolName)) return false;
                    break;
                case "step":
                    // The STEP file name is built as manufacturer, underscore, part number. For
                    // example, "Acme" and "X1" give "Acme_X1".
                    if (!FindLocalStepFile(request.Manufacturer + "_" + request.PartNumber)) return false;
                    break;
            }

        return true;
    }

    private void ResetFileTypes()
    {
        _fileTypes = new Dictionary<string, bool>
        {
            {"footprint", false},
            {"symbol", false},
            {"step", false}
        };
    }

    private List<string> ConvertReleaseListItems(ZipFilenames items)
    {
        var itemList = new List<string>();
        // The names are copied into a new list in the same order. A null List property throws
        // here.
        for (var idx = 0; idx < items.List.Count; idx++) itemList.Add(items.List[idx]);
        return itemList;
    }
}
