<?xml version="1.0" encoding="utf-8"?>
<!-- HTML export: one entry per title folder of <Movies><MovieInfo Folder="...">, linked and pictured under the
     NMT root path given as the parameter "root". -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes" />
  <xsl:param name="root" />
  <xsl:variable name="base">
    <xsl:value-of select="$root" />
    <xsl:if test="substring($root, string-length($root)) != '/'">/</xsl:if>
  </xsl:variable>

  <xsl:template match="/Movies">
    <html>
      <head>
        <title>Movies</title>
      </head>
      <body bgcolor="black" text="white" link="white" vlink="white">
        <table>
          <xsl:for-each select="MovieInfo">
            <xsl:sort select="Title" />
            <tr>
              <td valign="top">
                <a href="{$base}{@Folder}/"><img src="{$base}{@Folder}/folder.jpg" width="100" border="0" /></a>
              </td>
              <td valign="top">
                <a href="{$base}{@Folder}/"><b><xsl:value-of select="Title" /></b></a>
                (<xsl:value-of select="Year" />)
                <p><xsl:value-of select="Plot" /></p>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
