<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns the report data that the print program wraps (Reports/Report/Detail/Results, one Detail per
  data type) into a Flat OPC Word document: the document name as title, a table of contents, and
  per data type a heading with its header and an entry per result, child results nested under it.
  ReportList.xslt imports it, since list reports need nothing different.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:pkg="http://schemas.microsoft.com/office/2006/xmlPackage"
                xmlns:w="http://schemas.openxmlformats.org/wordprocessingml/2006/main">
  <xsl:output method="xml" indent="no" />

  <xsl:param name="paperSize" select="'letter'" />
  <xsl:param name="orientation" select="'portrait'" />
  <xsl:param name="includeNotes" select="'False'" />
  <xsl:param name="numberOfLines" select="2" />

  <xsl:template match="/">
    <pkg:package>
      <pkg:part pkg:name="/_rels/.rels" pkg:contentType="application/vnd.openxmlformats-package.relationships+xml">
        <pkg:xmlData>
          <Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships">
            <Relationship Id="rId1" Type="http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument" Target="word/document.xml" />
          </Relationships>
        </pkg:xmlData>
      </pkg:part>
      <pkg:part pkg:name="/word/document.xml" pkg:contentType="application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml">
        <pkg:xmlData>
          <w:document>
            <w:body>
              <w:p>
                <w:r><w:rPr><w:b /><w:sz w:val="36" /></w:rPr><w:t><xsl:value-of select="Reports/Report[1]/@fileName" /></w:t></w:r>
              </w:p>
              <w:p>
                <w:fldSimple w:instr=" TOC \o &quot;1-1&quot; \u \h \z ">
                  <w:r><w:t>Table of contents</w:t></w:r>
                </w:fldSimple>
              </w:p>
              <xsl:apply-templates select="Reports/Report/Detail/Results" />
              <w:sectPr>
                <xsl:variable name="shortSide">
                  <xsl:choose><xsl:when test="$paperSize = 'a4'">11906</xsl:when><xsl:otherwise>12240</xsl:otherwise></xsl:choose>
                </xsl:variable>
                <xsl:variable name="longSide">
                  <xsl:choose><xsl:when test="$paperSize = 'a4'">16838</xsl:when><xsl:otherwise>15840</xsl:otherwise></xsl:choose>
                </xsl:variable>
                <xsl:choose>
                  <xsl:when test="$orientation = 'landscape'">
                    <w:pgSz w:w="{$longSide}" w:h="{$shortSide}" w:orient="landscape" />
                  </xsl:when>
                  <xsl:otherwise>
                    <w:pgSz w:w="{$shortSide}" w:h="{$longSide}" />
                  </xsl:otherwise>
                </xsl:choose>
                <w:pgMar w:top="1440" w:right="1440" w:bottom="1440" w:left="1440" w:header="720" w:footer="720" w:gutter="0" />
              </w:sectPr>
            </w:body>
          </w:document>
        </pkg:xmlData>
      </pkg:part>
    </pkg:package>
  </xsl:template>

  <!-- A section: the data type's header at outline level 1, then its results. -->
  <xsl:template match="Results">
    <w:p>
      <w:pPr><w:keepNext /><w:spacing w:before="240" /><w:outlineLvl w:val="0" /></w:pPr>
      <w:r><w:rPr><w:b /><w:sz w:val="28" /></w:rPr><w:t><xsl:value-of select="@header" /></w:t></w:r>
    </w:p>
    <xsl:apply-templates select="*/*[local-name() = 'Value']" />
  </xsl:template>

  <!-- A result: its text and page, its sentence and note where asked, then its children. -->
  <xsl:template match="*[local-name() = 'Value']">
    <xsl:param name="level" select="0" />
    <xsl:variable name="indent" select="$level * 360" />
    <w:p>
      <w:pPr><w:ind w:left="{$indent}" /></w:pPr>
      <w:r><w:t xml:space="preserve"><xsl:value-of select="Text" /></w:t></w:r>
      <w:r><w:tab /><w:t xml:space="preserve">Page <xsl:value-of select="Page" /></w:t></w:r>
    </w:p>
    <xsl:if test="$numberOfLines = 2">
      <w:p>
        <w:pPr><w:ind w:left="{$indent + 360}" /></w:pPr>
        <w:r><w:rPr><w:i /></w:rPr><w:t xml:space="preserve"><xsl:value-of select="Words/Word[1]/Sentence/Text" /></w:t></w:r>
      </w:p>
    </xsl:if>
    <xsl:if test="$includeNotes = 'True'">
      <w:p>
        <w:pPr><w:ind w:left="{$indent + 360}" /></w:pPr>
        <w:r><w:rPr><w:sz w:val="18" /></w:rPr><w:t xml:space="preserve">Note: section <xsl:value-of select="Section" />, page <xsl:value-of select="PageRelative" /> of the section</w:t></w:r>
      </w:p>
    </xsl:if>
    <xsl:apply-templates select="Children/*/*[local-name() = 'Value']">
      <xsl:with-param name="level" select="$level + 1" />
    </xsl:apply-templates>
  </xsl:template>
</xsl:stylesheet>
