// Page functions shared by the application's pages.

// The application's base address, handed in by the page on its first load.
var strBasePath = '';

function PopulateURL(basePath)
{
    strBasePath = basePath;
}
